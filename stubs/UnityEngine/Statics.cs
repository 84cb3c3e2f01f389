// Stand-in for Unity's static services (Application, Screen, Time, Input, Debug, Physics) and the
// small enums and attributes the scripts use. The host sets what a device or the editor would.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying { get; internal set; }
        public static bool isEditor { get; set; }
        public static string dataPath { get; set; }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.LoadLevel(name);
        }

        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            return new AsyncOperation { isDone = true };
        }

        public static bool HasUserAuthorization(UserAuthorization mode)
        {
            return Engine.CameraAllowed;
        }

        public static void Quit()
        {
            Engine.HasQuit = true;
        }
    }

    public enum UserAuthorization
    {
        WebCam = 1
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static ScreenOrientation orientation { get; set; }
    }

    public static class Time
    {
        /// <summary>
        /// Always one thirtieth of a second in this stub, while Unity reports the real time since
        /// the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 30f; } }
        public static float time { get { return (float)Engine.time; } }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; set; }
    }

    public static class Input
    {
        public static Gyroscope gyro { get; internal set; }

        /// <summary>
        /// A key the host holds this frame and did not hold the frame before.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keys.Contains(key) && !Engine.lastKeys.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to standard output rather than to Unity's console and log.
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest enabled box collider of an active object that the ray crosses; the box is
        /// taken from the world position and scale, without rotation.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            // Unlike Unity, this checks only box colliders, ignores rotation, has no distance
            // limit, and counts a ray that starts inside a box as a hit at distance 0, where Unity
            // skips colliders that contain the origin.
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled)
                {
                    continue;
                }
                Vector3 center = box.transform.position + box.center;
                Vector3 half = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
                float near = 0f, far = float.MaxValue;
                float[] o = { origin.x - center.x, origin.y - center.y, origin.z - center.z };
                float[] d = { direction.x, direction.y, direction.z };
                float[] h = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
                bool hit = true;
                for (int i = 0; i < 3 && hit; i++)
                {
                    if (Math.Abs(d[i]) < 1e-9f)
                    {
                        hit = Math.Abs(o[i]) <= h[i];
                        continue;
                    }
                    float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    hit = near <= far;
                }
                if (hit && near < best)
                {
                    best = near;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
