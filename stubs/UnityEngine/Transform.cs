// Stand-in for Unity's Transform and RectTransform: a hierarchy of local values with world
// position, rotation and scale derived from the parents. Setting the parent keeps local values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform parentValue;
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 localScale { get; set; }

        public Transform()
        {
            localRotation = Quaternion.identity;
            localScale = Vector3.one;
        }

        public Transform parent
        {
            get { return parentValue; }
            // Local values are kept here, while Unity's parent setter keeps the world position.
            set
            {
                if (parentValue != null)
                {
                    parentValue.children.Remove(this);
                }
                parentValue = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public Transform root { get { return parentValue == null ? this : parentValue.root; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Only direct children with exactly this name match here; Unity also takes a
        /// slash-separated path to deeper children.
        /// </summary>
        public Transform Find(string name)
        {
            foreach (Transform t in children)
            {
                if (t.name == name)
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Read-only here, while Unity also lets rotation and position be set.
        /// </summary>
        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
        }

        public Vector3 lossyScale
        {
            get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get
            {
                if (parentValue == null)
                {
                    return localPosition;
                }
                return parentValue.position + parentValue.rotation * Vector3.Scale(parentValue.lossyScale, localPosition);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 sizeDelta { get; set; }
    }
}
