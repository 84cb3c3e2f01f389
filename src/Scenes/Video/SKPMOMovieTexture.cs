/*
 * SKPMOMovieTexture plays the file at VedioPathAccessor.Path in the PMO scene, with no on-screen
 * controls. In Start it registers with SKScene.Current as a ready checker and loads
 * asynchronously, but only when a path is set. The load callback marks it ready. OnSceneReady
 * starts looping playback once the loader has hidden, and only if the load succeeded.
 */
using CalmeZo.Systems.Vedio;
using SPlugins.MovieTexture;
using UnityEngine;

namespace CalmeZo.Scenes.Video
{
    public class SKPMOMovieTexture : SPluginsMovieTexture, SKScene.ISceneReadyChecker
    {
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
                // Playback starts only after the loading screen has gone, and only for a file that
                // loaded.
                SetLooping(true);
                this.Play(HandleOnPlayCompleted);
            }
        }

        void Start()
        {
            if (!string.IsNullOrEmpty(VedioPathAccessor.Instance.Path))
            {
                SKScene.Current.AddSceneReadyChecker(this);
                this.SetVolume(1f);
                this.LoadAsyncAtAbsolutePath(VedioPathAccessor.Instance.Path, HandleOnLoadCompleted);
            }
        }

        private void HandleOnLoadCompleted(AbstractMovieTextureComponent.ResultType resultType, string resultDescription)
        {
            if (resultType == AbstractMovieTextureComponent.ResultType.Success)
            {
                this.isMovieLoaded = true;
            }
            else
            {
                Debug.LogError(string.Format("Result:{0} - {1}", resultType.ToString(), resultDescription));
            }
            // Ready on failure as well, so a missing or broken file cannot hold the loading
            // screen.
            IsReady = true;
        }

        private void HandleOnPlayCompleted(AbstractMovieTextureComponent.CompletedType completedType)
        {
            if (completedType == AbstractMovieTextureComponent.CompletedType.Normal)
            {
            }
        }

        void OnDisable()
        {
            this.Stop();
        }

        void OnApplicationPause()
        {
            // Pausing has no matching resume here, so playback stays paused when the app returns.
            this.Pause();
        }

        void OnApplicationFocus()
        {
            
        }
    }
}
