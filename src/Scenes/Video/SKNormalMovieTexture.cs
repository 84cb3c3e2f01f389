/*
 * SKNormalMovieTexture plays the file at VedioPathAccessor.Path on a plain, non-3D surface with a
 * toggleable control menu. Start registers it as a checker with SKScene.Current when a path
 * exists, begins an async load and sizes the surface. The load callback marks it ready whatever
 * the outcome. After the loading screen hides, OnSceneReady starts looping playback if the load
 * succeeded and schedules the menu toggle. The user's Play and Pause handlers keep the button
 * states in step with playback.
 */
using System.Collections;
using System.IO;
using CalmeZo.Systems.Vedio;
using SPlugins.MovieTexture;
using UnityEngine;

namespace CalmeZo.Scenes.Video
{
    public class SKNormalMovieTexture : SPluginsMovieTexture, SKScene.ISceneReadyChecker
    {
        public GameObject Shelter;
        public GameObject ControlMenuParent;
        public GameObject ControlMenu;
        public GameObject PlayButton;
        public GameObject PauseButton;

        private bool isMovieLoaded = false;

        public float MovieAspectRatio = 0.75f;

        public bool IsReady
        {
            get;
            set;
        }

        public void OnSceneReady()
        {
            if (isMovieLoaded)
            {
                SwithPlayPause(false);
                SetLooping(true);
                this.Play(HandleOnPlayCompleted);
                this.StartCoroutine(HideControlMenuOnPlay());
            }
        }

        void Start()
        {
            if (!string.IsNullOrEmpty(VedioPathAccessor.Instance.Path))
            {
                // Without a path nothing is loaded or registered, and the scene's readiness does
                // not wait for this player.
                SKScene.Current.AddSceneReadyChecker(this);
                this.SetVolume(1f);
                this.LoadAsyncAtAbsolutePath(VedioPathAccessor.Instance.Path, HandleOnLoadCompleted);
            }
            Layout();
        }


        private void Layout()
        {
            float horizonScaleX = 2f * Screen.width / Screen.height;
            // On 1920×1080, x = 2·1920/1080 ≈ 3.56 and z = 3.56·0.75 ≈ 2.67.
            transform.localScale = new Vector3(horizonScaleX, 0, horizonScaleX * MovieAspectRatio);

            float controlmenuHegiht = Screen.width * MovieAspectRatio / 2;
            // yRate is the share of screen height above and below the menu band. On 1920×1080 it
            // is about 0.167, so the menu parent takes the bottom and the shelter the top.
            float yRate = (1 - controlmenuHegiht / Screen.height) / 2;
            ControlMenuParent.GetComponent<RectTransform>().anchorMax = new Vector2(1, yRate);
            Shelter.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1 - yRate);
        }

        private void HandleOnLoadCompleted(SPlugins.MovieTexture.AbstractMovieTextureComponent.ResultType resultType, string resultDescription)
        {
            if (resultType == AbstractMovieTextureComponent.ResultType.Success)
            {
                this.isMovieLoaded = true;
            }
            else
            {
                Debug.LogError(string.Format("Result:{0} - {1}", resultType.ToString(), resultDescription));
            }
            // IsReady is set on failure too, so a bad file logs an error instead of blocking the
            // loading screen. Only a successful load lets OnSceneReady play.
            IsReady = true;
        }


        private void HandleOnPlayCompleted(AbstractMovieTextureComponent.CompletedType completedType)
        {
            if (completedType == AbstractMovieTextureComponent.CompletedType.Normal)
            {
                // On a normal finish, playback pauses and the Play button shows again.
                this.Pause();
                SwithPlayPause(true);
            }
        }

        private IEnumerator HideControlMenuOnPlay()
        {
            yield return new WaitForSeconds(3);
            // The menu state flips 3 seconds after playback starts, whatever state the user left
            // it in.
            OnSwitchControlMenu();
        }

        #region UserOption

        public void OnSwitchControlMenu()
        {
            if (ControlMenu.activeSelf)
            {
                Shelter.SetActive(true);
                ControlMenu.SetActive(false);
            }
            else
            {
                Shelter.SetActive(false);
                ControlMenu.SetActive(true);
            }
        }

        private void SwithPlayPause(bool isActivePlay)
        {
            // True shows Play and hides Pause, and false does the reverse.
            PlayButton.SetActive(isActivePlay);
            PauseButton.SetActive(!isActivePlay);
        }

        public void OnPlay()
        {
            SwithPlayPause(false);
            this.Play(HandleOnPlayCompleted);
        }

        public void OnPause()
        {
            SwithPlayPause(true);
            this.Pause();
        }

        void OnDisable()
        {
            // Stops playback whenever the component or its object is disabled, scene unloads
            // included.
            this.Stop();
        }

        void OnApplicationPause()
        {
            this.Pause();
            SwithPlayPause(true);
        }

        void OnApplicationFocus()
        {

        }

        #endregion
    }
}
