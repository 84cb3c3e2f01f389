/*
 * Registers each scene name with the builder that creates its objects, and gives the builders
 * their helpers. Make creates a named object with components under a parent. Button places a gaze
 * button on the sphere around the head, with a collider and an optional click listener. Welcome
 * builds the loader with its VR and normal progress canvases. MainMenu builds the head with its
 * camera and cursor, the main menu row, the sub-menu with its six-cell pager, and the recenter
 * countdown.
 */
using System;
using CalmeZo.Main.Mutual.Cursor;
using CalmeZo.Scenes;
using CalmeZo.Scenes.Main;
using CalmeZo.Scenes.Support;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CalmeZo.Example
{
    /// <summary>
    /// Builds each scene the code loads, with just the objects and wiring its scripts read, as
    /// Unity's scene files would. Buttons stand on a sphere of radius 10 around the head, so
    /// "look YAW PITCH" faces the button placed at (YAW, PITCH).
    /// </summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            // These are the names that Application.LoadLevel receives, and Host.Start loads
            // welcome first.
            Engine.RegisterScene("welcome", Welcome);
            Engine.RegisterScene("main", MainMenu);
            Engine.RegisterScene("video", Video);
            Engine.RegisterScene("sbsvideo", SbsVideo);
            Engine.RegisterScene("pmovideo", PmoVideo);
            Engine.RegisterScene("cinema", Cinema);
            Engine.RegisterScene("ar", AR);
            Engine.RegisterScene("arc", ARC);
            Engine.RegisterScene("chumly", Chumly);
            Engine.RegisterScene("snoop", Snoop);
        }

        internal static GameObject Make(string name, Transform parent, params Type[] types)
        {
            GameObject go = new GameObject(name, types);
            // A null parent leaves the object at the root, where Host.Show starts its walk.
            go.transform.parent = parent;
            return go;
        }

        internal static T Make<T>(string name, Transform parent) where T : Component
        {
            return Make(name, parent, typeof(T)).GetComponent<T>();
        }

        internal static SKUIButton Button(string name, Transform parent, float yaw, float pitch, UnityAction onClick)
        {
            GameObject go = Make(name, parent, typeof(RectTransform), typeof(BoxCollider), typeof(SKUIButton));
            // For example, yaw 20 and pitch 0 put the button at about (3.42, 0, 9.40). Pitch 30
            // with yaw 0 gives (0, -5, 8.66), below centre, because a positive turn about x tips
            // +z downward in Unity.
            go.transform.localPosition = Quaternion.Euler(pitch, yaw, 0) * new Vector3(0, 0, 10);
            // Every button gets a box collider 1.5 units on each side, and Cinema turns it off on
            // its Back button.
            go.GetComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1.5f);
            SKUIButton button = go.GetComponent<SKUIButton>();
            // A null onClick, as for a movie screen, leaves the event empty for the caller to
            // fill.
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }

        private static void Welcome()
        {
            // SceneLoader and LoadingScene share the root object, and only the loading canvases
            // hang below it.
            GameObject loader = Make("SceneLoader", null, typeof(SceneLoader), typeof(LoadingScene));
            LoadingScene loading = loader.GetComponent<LoadingScene>();
            loading.VRModeCanvas = Make<VRModeCanvas>("VRModeCanvas", loader.transform);
            loading.VRModeCanvas.ProgreesLeft = Make<RectTransform>("ProgressLeft", loading.VRModeCanvas.transform);
            loading.VRModeCanvas.ProgressRight = Make<RectTransform>("ProgressRight", loading.VRModeCanvas.transform);
            loading.VRModeCanvas.TextLeft = Make<Text>("TextLeft", loading.VRModeCanvas.transform);
            loading.VRModeCanvas.TextRight = Make<Text>("TextRight", loading.VRModeCanvas.transform);
            loading.NormalModeCanvas = Make<NormalModeCanvas>("NormalModeCanvas", loader.transform);
            loading.NormalModeCanvas.Progress = Make<RectTransform>("Progress", loading.NormalModeCanvas.transform);
            loading.NormalModeCanvas.TextTips = Make<Text>("TextTips", loading.NormalModeCanvas.transform);
        }

        /// <summary>
        /// The head with its camera and gaze cursor; the menus stand around it.
        /// </summary>
        private static void MainMenu()
        {
            MainScene main = Make<MainScene>("MainScene", null);
            main.EnableHeadTrack = true;
            Transform camera = Make<Camera>("Camera", main.transform).transform;
            UICursor cursor = Make<UICursor>("UICursor", camera);
            cursor.RaycastOrigin = camera;
            // Point and Ring both sit 2 units ahead of the cursor, which is a child of the camera
            // and casts its ray from it. Ring starts hidden.
            Make<Renderer>("Point", cursor.transform).transform.localPosition = new Vector3(0, 0, 2);
            Renderer ring = Make<Renderer>("Ring", cursor.transform);
            ring.transform.localPosition = new Vector3(0, 0, 2);
            ring.enabled = false;

            main.MainMenu = Make("MainMenu", null);
            // The buttons run from yaw -50 to 50 in steps of 20: Vedio at -50, Cinema at -30, and
            // so on up to Snoop at 50. Each click passes its name, spelled as here, to
            // OnButtonClickHandler.
            string[] names = { "Vedio", "Cinema", "Game", "AR", "Recenter", "Snoop" };
            for (int i = 0; i < names.Length; i++)
            {
                string name = names[i];
                Button(name, main.MainMenu.transform, -50 + 20 * i, 0, () => main.OnButtonClickHandler(name));
            }

            main.SubMenu = Make<Menu>("SubMenu", null);
            Transform sub = main.SubMenu.transform;
            DataPager pager = Make<DataPager>("DataPager", sub);
            main.SubMenu.dataPager = pager;
            for (int i = 0; i < 6; i++)
            {
                int index = i;
                // The cells form a 3 by 2 grid, with yaw -30, 0 or 30 from i % 3, and pitch -15
                // for cells 0 to 2 or 15 for cells 3 to 5. For example, Cell4 sits at yaw 0, pitch
                // 15. index is copied because the for variable is shared, and without the copy
                // every lambda would pass 6.
                SKUIButton cell = Button("Cell" + i, pager.transform, -30 + 30 * (i % 3), i < 3 ? -15 : 15, () => pager.OnCellClick(index));
                DataPagerCell pagerCell = cell.gameObject.AddComponent<DataPagerCell>();
                cell.gameObject.AddComponent<AspectRatioFitter>();
                pagerCell.BackgroundImage = Make<Image>("Figure", cell.transform);
                pagerCell.TagBackgroundImage = Make<Image>("Tag", cell.transform);
            }
            // Prev and Next flank the pager at yaw -55 and 55, and Online, SubBack and Local form
            // a row at pitch 35.
            pager.PreviewButton = Button("Prev", sub, -55, 0, pager.OnPreviewClick);
            pager.NextButton = Button("Next", sub, 55, 0, pager.OnNextClick);
            main.SubMenu.onlineButton = Button("Online", sub, -20, 35, main.SubMenu.OnOnlineButtonClick);
            main.SubMenu.backButton = Button("SubBack", sub, 0, 35, () => main.OnButtonClickHandler("SubBack"));
            main.SubMenu.localButton = Button("Local", sub, 20, 35, main.SubMenu.OnLocalButtonClick);
            // These three sprites carry only a name, which Show prints when a cell's Image uses
            // one.
            main.SubMenu.Movie3DSprite = new Sprite { name = "3D" };
            main.SubMenu.MoviePMOSprite = new Sprite { name = "PMO" };
            main.SubMenu.NormalSprite = new Sprite { name = "Normal" };
            // SubMenu, and likewise Recenter below, is built complete and then set inactive.
            main.SubMenu.gameObject.SetActive(false);

            main.Recenter = Make<Recenter>("Recenter", null);
            main.Recenter.text = Make<TextMesh>("CountDown", main.Recenter.transform);
            main.Recenter.gameObject.SetActive(false);
        }
    }
}
