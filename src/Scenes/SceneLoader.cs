/*
 * SceneLoader switches scenes through a loading screen. Load stores the target scene name in a
 * static field and loads the "welcome" level. The SceneLoader there keeps itself alive across
 * loads and loads the target asynchronously, with the VR or normal loading canvas. With no target
 * set, it asks InteropServicesProxy for a startup command and picks the first scene from that. The
 * new scene later calls Hide, which destroys the loader once it has been visible for at least
 * MinSeconds, and then runs the handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalmeZo.Daos.InteropServices;
using CalmeZo.Models;
using CalmeZo.Scenes.AR;
using CalmeZo.Scenes.Support;
using CalmeZo.Systems.Vedio;
using UnityEngine;

namespace CalmeZo.Scenes
{
    public class SceneLoader : MonoBehaviour
    {
        private DateTime startTime;
        public float MinSeconds = 3f;
        private LoadingScene loadingScene;

        private static SceneLoader instance;

        private static string targetSceneName;

        /// <summary>
        /// Static, so the value survives scene loads. It chooses the loading canvas style and
        /// changes only through the AR startup command.
        /// </summary>
        private static bool IsVRMode = true;

        public static void Load(string name)
        {
            targetSceneName = name;
            // The target is stored before the level change, because the loader's Start in the
            // "welcome" level reads it there.
            Application.LoadLevel("welcome");
        }

        public static void LoadVideo(string path)
        {
            VedioPathAccessor.Instance.Path = path;
            var format = new VedioFormart(path);
            // Checks 3D first, then PMO, and otherwise uses the plain "video" scene.
            Load(format.Is3DVedio() ? "sbsvideo" : (format.IsPMOVedio()? "pmovideo" : "video"));
        }

        /// <summary>
        /// Load Cinema
        /// </summary>
        /// <param name="path">Path is moive source path. Cannot assert whether be 3D or not,just play.</param>
        public static void LoadCinema(string path)
        {
            VedioPathAccessor.Instance.Path = path;
            Load("cinema");
        }


        public static void Hide()
        {
            Hide(null);
        }

        public static void Hide(OnSceneLoaderHideHandler handler)
        {
            if (instance != null)
            {
                instance.DestroyScene(handler);
            }
        }

        public delegate void OnSceneLoaderHideHandler();

        void Start()
        {
            // Persisting through the async load keeps the loading screen up until the new scene
            // calls Hide.
            DontDestroyOnLoad(gameObject);
            instance = this;
            loadingScene = GetComponent<LoadingScene>();
            startTime = DateTime.Now;
            // A non-empty target means the loader arrived here through Load. Otherwise it is the
            // first start, and the proxy's command decides the scene.
            if (!string.IsNullOrEmpty(targetSceneName))
            {
                if (IsVRMode)
                {
                    loadingScene.SetVRMode();
                }
                else
                {
                    loadingScene.SetNormalMode();
                }
                Application.LoadLevelAsync(targetSceneName);
            }
            else
            {
                loadingScene.SetNormalMode();
                StartCoroutine(Execommand());

            }
        }

        private IEnumerator Execommand()
        {
            var command = InteropServicesProxy.Instance.getMainDomainCommand();
            yield return command;
            if (command != null)
            {
                switch (command.MainCommand)
                {
                    case "VIDEO":
                        VedioPathAccessor.Instance.Path = command.Body;
                        var format = new VedioFormart(command.Body);
                        // Unlike LoadVideo, a plain file from this command opens the "cinema"
                        // scene rather than "video".
                        Application.LoadLevelAsync(format.Is3DVedio() ? "sbsvideo" : (format.IsPMOVedio() ? "pmovideo" : "cinema"));
                        break;
                    case "AR":
                        // SubCommand "S" selects single vision and normal mode, and any other
                        // value selects double vision and VR mode. The flag also applies to later
                        // loading screens.
                        IsVRMode = command.SubCommand != "S";
                        ARScene.Load(IsVRMode ? ARVisionMode.Double : ARVisionMode.Single ,false);
                        break;
                }
            }
            else
            {
                // With no command, startup goes to the main menu.
                Application.LoadLevelAsync("main");
            }
        }

        private void DestroyScene(OnSceneLoaderHideHandler handler)
        {
            // Cleared at once, so a second Hide call made while the destroy is delayed finds no
            // loader and does nothing.
            instance = null;

            var duration = (float)(DateTime.Now - startTime).TotalSeconds;
            // With MinSeconds 3 and the scene ready after 1.2 seconds, the loader waits another
            // 1.8 seconds before destroying itself and calling the handler.
            if (duration > MinSeconds)
            {
                Destroy(gameObject);
                if (handler != null)
                {
                    handler();
                }
            }
            else
            {
                StartCoroutine(DestoryDelay(MinSeconds - duration, handler));
            }
        }

        private IEnumerator DestoryDelay(float time, OnSceneLoaderHideHandler handler)
        {
            yield return new WaitForSeconds(time);
            Destroy(gameObject);
            if (handler != null)
            {
                handler();
            }
        }
    }
}
