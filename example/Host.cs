using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using SPlugins.MovieTexture;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

namespace CalmeZo.Example
{
    /// <summary>
    /// The host's part: starts the player with the scene builders, loads "welcome" and feeds in a
    /// script of inputs, one a line.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// A new player whose data path (and working folder) is the script's folder.
        /// </summary>
        public static void Start(string dataPath)
        {
            Engine.Reset();
            // InteropService.Reset empties the answers that set inputs of an earlier run stored.
            Android.InteropService.Reset();
            // Unity gives dataPath with forward slashes, so Windows backslashes are turned into
            // slashes before any code builds paths from it.
            Application.dataPath = dataPath.Replace('\\', '/');
            Directory.SetCurrentDirectory(dataPath);
            Scenes.Register();
            // Look(0, 0) puts the gyroscope in the upright pose before the first scene loads.
            Look(0, 0);
            Application.LoadLevel("welcome");
        }

        public static void Run(IEnumerable<string> script)
        {
            foreach (string raw in script)
            {
                string line = raw.Trim();
                // Blank lines and lines starting with # are skipped without being echoed.
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                // Splits into at most three parts, so "set name some value" keeps "some value"
                // whole, while "look 30 -10" gives look, 30 and -10. A one-word line gives a null
                // name and an empty rest.
                string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    // words[0] always exists, because a line that is empty after trimming was
                    // skipped above.
                    Do(words[0], words.Length > 1 ? words[1] : null, words.Length > 2 ? words[2] : string.Empty);
                }
                catch (Exception e)
                {
                    // As Unity does with an exception in a script's callback: logged, and the app goes on.
                    Debug.LogError(e);
                }
                // HasQuit is checked after every line, including one that threw, so no line after
                // a quit runs.
                if (Engine.HasQuit)
                {
                    Console.WriteLine("the app quit");
                    return;
                }
            }
        }

        private static void Do(string command, string name, string rest)
        {
            switch (command)
            {
                case "set":
                    Android.InteropService.Set(name, rest);
                    break;
                case "editor":
                    Application.isEditor = true;
                    break;
                case "camera":
                    Engine.Cameras.Add(name);
                    break;
                case "deny":
                    Engine.CameraAllowed = false;
                    break;
                case "wait":
                    Wait(float.Parse(name, CultureInfo.InvariantCulture));
                    break;
                case "click":
                    Click(name);
                    break;
                case "look":
                    // look needs both numbers. A missing pitch leaves rest empty, so float.Parse
                    // throws and Run logs the error.
                    Look(float.Parse(name, CultureInfo.InvariantCulture), float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "key":
                    // The key name must match a KeyCode member exactly, case included, or
                    // Enum.Parse throws. After the key is held, one frame runs.
                    Engine.Hold((KeyCode)Enum.Parse(typeof(KeyCode), name));
                    Engine.Frame();
                    break;
                case "track":
                case "lose":
                    // Find takes the first object of that name among those FindObjectsOfType
                    // returns. When there is none, the line only prints a notice.
                    TrackableBehaviour trackable = Find<TrackableBehaviour>(name);
                    if (trackable == null)
                    {
                        Console.WriteLine("no active marker " + name);
                        break;
                    }
                    trackable.SetStatus(command == "track" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
                    break;
                case "press":
                case "release":
                    // Every virtual button with that VirtualButtonName is set, not only the first
                    // one, and no match prints nothing.
                    foreach (VirtualButtonAbstractBehaviour vb in UnityEngine.Object.FindObjectsOfType<VirtualButtonAbstractBehaviour>())
                    {
                        if (vb.VirtualButtonName == name)
                        {
                            vb.SetPressed(command == "press");
                        }
                    }
                    break;
                case "pause":
                case "resume":
                    Engine.Pause(command == "pause");
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                default:
                    // An unknown command word throws; Run logs it and goes on to the next line.
                    throw new ArgumentException("unknown input: " + command);
            }
        }

        public static void Wait(float seconds)
        {
            // Counts frames at 30 a second: wait 1.5 gives 45 frames, and wait 0.01 rounds to 0
            // and runs none. The loop also ends early once the app quits.
            for (int i = (int)Math.Round(seconds * 30); i > 0 && !Engine.HasQuit; i--)
            {
                Engine.Frame();
            }
        }

        /// <summary>
        /// A touch on the active, interactable button of that name.
        /// </summary>
        public static void Click(string name)
        {
            Button button = Find<Button>(name);
            // A button that exists but is not interactable is reported as missing, and its
            // listeners are not invoked.
            if (button != null && button.interactable)
            {
                button.onClick.Invoke();
            }
            else
            {
                Console.WriteLine("no active button " + name);
            }
        }

        /// <summary>
        /// The head turned from upright, as the gyroscope reads it.
        /// </summary>
        public static void Look(float yaw, float pitch)
        {
            // Look(0, 0) sets the attitude to Quaternion.Euler(-90, 0, 0) alone. Any other angles,
            // in degrees, compose Euler(pitch, yaw, 0) to the right of that fixed turn.
            Input.gyro.attitude = Quaternion.Euler(-90, 0, 0) * Quaternion.Euler(pitch, yaw, 0);
        }

        public static T Find<T>(string name) where T : Component
        {
            // Returns the first match in FindObjectsOfType's order, so with duplicate names that
            // order decides which object is returned. Returns null when nothing matches.
            foreach (T c in UnityEngine.Object.FindObjectsOfType<T>())
            {
                if (c.name == name)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Each active object, indented, with what it shows.
        /// </summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            // Only root transforms start a walk; every child is reached through the recursive
            // Show.
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                if (t.parent == null)
                {
                    Show(t, 0, sb);
                }
            }
            return sb.ToString();
        }

        private static void Show(Transform t, int depth, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            sb.Append(' ', depth * 2).Append(go.name);
            Vector3 r = t.localRotation.eulerAngles;
            // Rotation is printed only when the absolute Euler angles sum to more than 0.01, so an
            // unrotated object keeps a short line.
            if (Math.Abs(r.x) + Math.Abs(r.y) + Math.Abs(r.z) > 0.01f)
            {
                sb.Append(" rotation ").Append(r);
            }
            // Each component appends its fragment from Describe to the object's single line, and
            // many components append nothing.
            foreach (Component c in go.GetComponents<Component>())
            {
                sb.Append(Describe(c));
            }
            sb.AppendLine();
            for (int i = 0; i < t.childCount; i++)
            {
                // An inactive child is left out together with everything below it, because
                // activeSelf is tested before recursing.
                if (t.GetChild(i).gameObject.activeSelf)
                {
                    Show(t.GetChild(i), depth + 1, sb);
                }
            }
        }

        private static string Describe(Component c)
        {
            // The first test that matches decides, so each component is described once. An Image
            // without a sprite, a stopped Animation or a silent AudioSource falls through all
            // later tests and adds nothing.
            if (c is Text) return " text \"" + ((Text)c).text + "\"";
            if (c is TextMesh) return " text \"" + ((TextMesh)c).text + "\"";
            if (c is Image && ((Image)c).sprite != null) return " sprite " + ((Image)c).sprite.name;
            if (c is RawImage) return Describe((RawImage)c);
            if (c is Button) return " button " + (((Button)c).interactable ? ((Button)c).state : "disabled");
            if (c is Animation && ((Animation)c).playingClip != null) return " clip " + ((Animation)c).playingClip;
            if (c is AudioSource && ((AudioSource)c).isPlaying) return " sound " + ((AudioSource)c).clip.name;
            if (c is Light) return " light " + ((Light)c).intensity.ToString("0.0", CultureInfo.InvariantCulture);
            if (c is Renderer) return ((Renderer)c).enabled ? " renderer on" : " renderer off";
            if (c is AbstractMovieTextureComponent) return Describe((AbstractMovieTextureComponent)c);
            return string.Empty;
        }

        private static string Describe(RawImage image)
        {
            RectTransform rect = (RectTransform)image.transform;
            // The anchors are always printed; the camera part is added only when the texture is a
            // WebCamTexture.
            string text = " anchors " + rect.anchorMin + "-" + rect.anchorMax;
            WebCamTexture camera = image.texture as WebCamTexture;
            if (camera != null)
            {
                text += string.Format(" camera {0} {1}x{2} at {3} fps{4}", camera.name, camera.width, camera.height, camera.requestedFPS, camera.isPlaying ? " playing" : " stopped");
            }
            return text;
        }

        private static string Describe(AbstractMovieTextureComponent movie)
        {
            if (movie.Path == null) return " movie none";
            // Gives, for example, " movie a.mp4 playing at 1500 ms looping", with the milliseconds
            // taken from GetCurrentPosition.
            return string.Format(" movie {0} {1} at {2} ms{3}", movie.Path, movie.IsPlaying ? "playing" : "stopped", movie.GetCurrentPosition(), movie.Looping ? " looping" : "");
        }
    }
}
