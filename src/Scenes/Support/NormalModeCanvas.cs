/*
 * NormalModeCanvas is the single-view loading canvas. It turns one spinner around Z and shows the
 * current tip in one text field, both driven by LoadingScene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CalmeZo.Scenes.Support
{
    public class NormalModeCanvas : MonoBehaviour, ICanvas
    {
        public RectTransform Progress;

        public Text TextTips;

        public void DestroyCanvas()
        {
            // DestroyImmediate removes the whole object at once, so it is gone before LoadingScene
            // starts drawing.
            DestroyImmediate(gameObject);
        }

        public void SetProgressRotaion(int rotaion)
        {
            Progress.localRotation = Quaternion.Euler(0f,0f,rotaion);
        }

        public void SetRollTips(string tips)
        {
            TextTips.text = tips;
        }
    }
}
