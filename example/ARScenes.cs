/*
 * Builds the AR, dreamland and snoop scenes for the example host. Each builder makes its scene's
 * root component with Make and hangs on it the child objects, cameras, canvases and events that
 * the scene's scripts read. Scenes.Register pairs each builder with a scene name through
 * Engine.RegisterScene. GUIButtons puts the A, B and M buttons on a given canvas and sends each
 * click back to ARScene.OnGUIButtonClick with that button's name.
 */
using CalmeZo.Scenes.AR;
using CalmeZo.Scenes.AR.Dreamland;
using CalmeZo.Scenes.AR.MarkerHolder;
using CalmeZo.Scenes.Snoop;
using UnityEngine;
using UnityEngine.Events;
using Vuforia;

namespace CalmeZo.Example
{
    /// <summary>
    /// The AR scenes, dreamland and the camera view.
    /// </summary>
    public static partial class Scenes
    {
        private static void GUIButtons(Transform canvas, ARScene scene)
        {
            // The buttons stand at yaw -20, 0 and 20 for A, B and M, all at pitch 30, and each
            // lambda captures its own name.
            foreach (string name in new[] { "A", "B", "M" })
            {
                string buttonName = name;
                Button(name, canvas, name == "A" ? -20 : name == "B" ? 0 : 20, 30, () => scene.OnGUIButtonClick(buttonName));
            }
        }

        private static void AR()
        {
            ARScene scene = Make<ARScene>("ARScene", null);
            // The double mode gets two eye cameras, a canvas and a cursor renderer, and its canvas
            // receives the A, B and M buttons just below.
            scene.DoubleMode = new DoubleARSceneMode
            {
                LeftEye = Make("LeftEye", scene.transform, typeof(Camera)),
                RightEye = Make("RightEye", scene.transform, typeof(Camera)),
                Canvas = Make("Canvas", scene.transform),
                Cursor = Make("Cursor", scene.transform, typeof(Renderer))
            };
            GUIButtons(scene.DoubleMode.Canvas.transform, scene);
            // The single mode's canvas is a separate root object whose ARSingleModeController also
            // serves Quit. It gets its own A, B and M buttons, so clicks in either mode reach the
            // same scene.
            ARSingleModeController single = Make<ARSingleModeController>("SingleCanvas", null);
            GUIButtons(single.transform, scene);
            // Quit sits at yaw 0, pitch 45, a row past the A, B and M buttons at pitch 30.
            Button("Quit", single.transform, 0, 45, single.Quit);
            scene.SingleMode = new SingleARSceneMode
            {
                Canvas = single.gameObject,
                MainCamera = Make<Camera>("MainCamera", scene.transform)
            };
        }

        /// <summary>
        /// Frame markers 0 to 31, the chumlies' audio player and the card with its two virtual
        /// buttons.
        /// </summary>
        private static void ARC()
        {
            FrameMarkerManager manager = Make<FrameMarkerManager>("FrameMarkerManager", null);
            // Makes one FrameMarker for each ID from 0 to 31. Each is named by its ID as a string,
            // "0" to "31", under the manager, so a host input can name it.
            for (int i = 0; i < 32; i++)
            {
                Make<FrameMarker>(i.ToString(), manager.transform).Marker = new Marker { MarkerID = i };
            }
            // Two AudioSource components are requested next to the player. The clips given to it
            // are bare AudioClip objects that carry only a name.
            GameObject audio = Make("ChumlyAudioPlayer", null, typeof(AudioSource), typeof(AudioSource), typeof(ChumlyAudioPlayer));
            manager.ChumlyAudioPlayer = audio.GetComponent<ChumlyAudioPlayer>();
            manager.ChumlyAudioPlayer.Music = new AudioClip { name = "wonderboy" };
            manager.ChumlyAudioPlayer.PoseEffect1 = new AudioClip { name = "C_Pose01" };
            manager.ChumlyAudioPlayer.PoseEffect2 = new AudioClip { name = "C_Pose02" };

            // The card carries the image target and both handlers. Its virtual buttons are
            // children named Button_dance and Button_pose, whose VirtualButtonName is dance or
            // pose: the value that the host's press and release inputs compare against.
            GameObject card = Make("card", null, typeof(ImageTargetBehaviour), typeof(ImageTargetCardTrackableEventHandler), typeof(VirtualButtonEventHandler));
            Make("CardModel", card.transform, typeof(Renderer), typeof(BoxCollider));
            VirtualButtonEventHandler handler = card.GetComponent<VirtualButtonEventHandler>();
            handler.OnAction = Event(manager.OnAction);
            // OnPose is always called with 0 from this handler.
            handler.OnPose = Event(() => manager.OnPose(0));
            handler.OnDouble = Event(manager.OnDouble);
            foreach (string name in new[] { "dance", "pose" })
            {
                Make("Button_" + name, card.transform, typeof(Renderer), typeof(VirtualButton)).GetComponent<VirtualButton>().VirtualButtonName = name;
            }
        }

        /// <summary>
        /// Wraps a single listener in a fresh UnityEvent so that it can be assigned to the
        /// handler's event fields.
        /// </summary>
        private static UnityEvent Event(UnityAction call)
        {
            UnityEvent e = new UnityEvent();
            e.AddListener(call);
            return e;
        }

        private static void Chumly()
        {
            DreamlandScene scene = Make<DreamlandScene>("DreamlandScene", null);
            scene.EnableHeadTrack = true;
            scene.HeadTransform = Make("Head", scene.transform).transform;
            scene.MainCamera = Make("MainCamera", scene.HeadTransform, typeof(Camera));
            // The main camera under the head starts inactive, while the two eye cameras beside it
            // stay active.
            scene.MainCamera.SetActive(false);
            scene.LeftEye = Make("LeftEye", scene.HeadTransform, typeof(Camera));
            scene.RightEye = Make("RightEye", scene.HeadTransform, typeof(Camera));
            scene.StageTransform = Make("Stage", scene.transform).transform;
            scene.AudioPlayer = Make("AudioPlayer", scene.transform, typeof(AudioSource), typeof(DreamlandAduioPlayer)).GetComponent<DreamlandAduioPlayer>();
            scene.SingleVersion = new Vector3(0, 0, 3);
            // The container prefab comes from Engine.Prefab with a factory that makes an empty
            // object named ChumlyContainer.
            scene.ChumlyContainerPref = Engine.Prefab(() => new GameObject("ChumlyContainer"));
        }

        private static void Snoop()
        {
            SnoopScene scene = Make<SnoopScene>("SnoopScene", null);
            scene.EnableHeadTrack = true;
            GameObject canvas = Make("Canvas", scene.transform, typeof(RectTransform), typeof(Canvas), typeof(SKCanvas));
            // The web camera's RawImage sits under a canvas that carries SKCanvas. Host.Show
            // reports its anchors and, once its texture is a WebCamTexture, the camera's name,
            // size, frame rate and playing state.
            scene.WebCameraTexture = Make("WebCamera", canvas.transform, typeof(RectTransform), typeof(UnityEngine.UI.RawImage));
        }
    }
}
