/*
 * SKCanvas sizes a canvas to cover a camera's view at a set distance. SnoopScene shows the device
 * camera feed in a letterboxed RawImage. In Start it registers itself as the scene's ready
 * checker, lays out the image, resets the view and starts the camera coroutine. That coroutine
 * asks for webcam permission, plays the first camera when it can, and always marks the scene ready
 * at the end. OnDestroy stops the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace CalmeZo.Scenes.Snoop
{
    [RequireComponent(typeof(Canvas))]
    [ExecuteInEditMode]
    public class SKCanvas : MonoBehaviour
    {
        public float FieldViewOfCamera = 90f;

        public float DistanceToCamera = 20f;

        void Start()
        {
            // The ratio is the long screen side over the short side, then halved. The height is
            // 2·distance·tan(fov/2). With fov 90 and distance 20, the height is 40. On a 1920×1080
            // screen the ratio is 0.889, so the width is about 35.6.
            var ratio = (float)Screen.width / Screen.height;
            ratio = ratio < 1 ? 1 / ratio : ratio;
            ratio = ratio / 2;
            var height = (float)(Math.Tan(FieldViewOfCamera * Math.PI / 360.0) * DistanceToCamera * 2);
            var width = ratio * height;

            var rcTransform = GetComponent<RectTransform>();
            rcTransform.sizeDelta = new Vector2(width, height);
        }
    }

    public class SnoopScene : SKScene, SKScene.ISceneReadyChecker
    {
        public GameObject WebCameraTexture;

        private WebCamTexture texture;

        public int RequestedFPS = 6;

        public float VedioAspectRatio = 0.75f;

        public override string SceneName
        {
            get { return "snoop"; }
        }

        protected override void Start()
        {
            base.Start();
            AddSceneReadyChecker(this);

            Layout();
            ResetView();
            StartCoroutine(InitWebCamera());
            
        }

        private void Layout()
        {
            var whRatio = (float)Screen.height / Screen.width;
            whRatio = whRatio < 1 ? whRatio : 1 / whRatio;

            // whRatio is the short side over the long side. With 1080/1920 = 0.5625 and an aspect
            // of 0.75, ar = 0.25 / 1.125 ≈ 0.222, so the image spans heights 0.222 to 0.778.
            var halfHeightRect = whRatio * 2;
            
            var ar = (1 - VedioAspectRatio) / halfHeightRect;

            RectTransform rectTransform = WebCameraTexture.GetComponent<RectTransform>();
            rectTransform.anchorMin = new Vector2(0, ar);
            rectTransform.anchorMax = new Vector2(1, 1 - ar);
        }



        IEnumerator InitWebCamera()
        {
            yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
            if (Application.HasUserAuthorization(UserAuthorization.WebCam) && WebCamTexture.devices.Length > 0)
            {
                var devices = WebCamTexture.devices;
                // Requests a quarter of the long screen side. On 1920 wide that is 480×360 at
                // RequestedFPS with the 0.75 aspect.
                var width = (Screen.width > Screen.height ? Screen.width : Screen.height) / 4;
                // Uses the first device.
                texture = new WebCamTexture(devices[0].name, width, (int)(width * VedioAspectRatio), RequestedFPS);

                var image = WebCameraTexture.GetComponent<RawImage>();
                image.texture = texture;
                texture.Play();

                // Hides the loader here with no handler. DestroyScene clears the loader instance
                // at once, so the base class's later Hide has no loader to act on unless another
                // one has started.
                SceneLoader.Hide();
                
            }
            // Set even when permission is denied or there is no camera, so the scene still leaves
            // the loading screen.
            IsReady = true;
        }

        /// <summary>
        /// A camera texture exists only when permission was given and a device was found, so the
        /// null case is common.
        /// </summary>
        void OnDestroy()
        {
            if (this.texture == null)
            {
                return;
            }
            this.texture.Stop();
        }

        public override void OnPreScene()
        {
            LoadScene("main");
        }

        public bool IsReady
        {
            get;
            set;
        }

        public void OnSceneReady()
        {
            
        }
    }
}
