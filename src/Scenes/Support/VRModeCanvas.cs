/*
 * VRModeCanvas is the side-by-side loading canvas. Every spinner angle and every tip goes to both
 * a left and a right copy, so the two eyes see the same thing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CalmeZo.Scenes.Support
{
    public class VRModeCanvas : MonoBehaviour,ICanvas
    {
        public RectTransform ProgreesLeft;
        public RectTransform ProgressRight;
        public Text TextLeft;
        public Text TextRight;

        public void DestroyCanvas()
        {
            DestroyImmediate(gameObject);
        }

        public void SetProgressRotaion(int rotaion)
        {
            // Both spinners get the same angle, so the left and right views stay in step.
            ProgreesLeft.localRotation = Quaternion.Euler(0f, 0f, rotaion);
            ProgressRight.localRotation = Quaternion.Euler(0f,0f,rotaion);
        }

        public void SetRollTips( string tips)
        {
            TextLeft.text = tips;
            TextRight.text = tips;
        }
    }
}
