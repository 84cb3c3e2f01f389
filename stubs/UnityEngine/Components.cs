// Stand-in for Unity's built-in components the scripts touch: Renderer and Material, Collider and
// BoxCollider, Animation (clips play for their seconds of game time, for ever when looping),
// AudioSource, Light, Camera, Canvas and TextMesh. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        public Texture mainTexture { get; set; }

        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }
    }

    public class Renderer : Component
    {
        private Material materialValue;

        public bool enabled = true;

        public Material material
        {
            get { return materialValue ?? (materialValue = new Material()); }
            set { materialValue = value; }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }

        public BoxCollider()
        {
            size = Vector3.one;
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        private AnimationClip current;
        private WrapMode currentMode;
        private double startTime;

        public WrapMode wrapMode { get; set; }

        public void AddClip(AnimationClip clip, string newName)
        {
            clips[newName] = clip;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationClip clip;
            clips.TryGetValue(name, out clip);
            return clip;
        }

        public bool Play(string animation)
        {
            current = GetClip(animation);
            currentMode = wrapMode;
            startTime = Engine.time;
            return current != null;
        }

        public void Stop()
        {
            current = null;
        }

        public bool isPlaying
        {
            get { return current != null && (currentMode == WrapMode.Loop || Engine.time < startTime + current.length - 1e-6); }
        }

        /// <summary>
        /// The clip playing now, or null; for the host's view.
        /// </summary>
        public string playingClip
        {
            get { return isPlaying ? current.name : null; }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; }
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }
}
