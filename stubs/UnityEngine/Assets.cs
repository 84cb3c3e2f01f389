// Stand-in for Unity's loading of files and assets: WWW reads a local file ("file://" or a plain
// path), Texture2D takes its size from the PNG header, and AssetBundle reads this project's own
// stand-in bundle format, one asset a line:
//   NAME model [ground] [CLIP=SECONDS ...]   a prefab with a renderer, a box collider and an
//                                            Animation of those clips; "ground" adds a child "Cube"
//   NAME audio                               an AudioClip
// The first line is the main asset. WebCamTexture plays the cameras the host lists; nothing is
// captured or decoded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.name, texture = texture };
        }

        public Texture2D texture { get; private set; }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    public class WebCamTexture : Texture
    {
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            name = deviceName;
            width = requestedWidth;
            height = requestedHeight;
            this.requestedFPS = requestedFPS;
        }

        public float requestedFPS { get; private set; }
        public bool isPlaying { get; private set; }

        public static WebCamDevice[] devices
        {
            get { return Engine.Cameras.ConvertAll(n => new WebCamDevice { name = n }).ToArray(); }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class WWW
    {
        private byte[] bytes;
        private readonly string url;
        private AssetBundle bundle;

        /// <summary>
        /// Reads the whole file in the constructor, so isDone is already true. Unity's WWW
        /// downloads in the background and sets isDone later.
        /// </summary>
        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            isDone = true;
        }

        public bool isDone { get; private set; }
        public string error { get; private set; }

        public Texture2D texture
        {
            get
            {
                bool png = bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                // Only PNG data gets its real size here; Unity also decodes JPEG, which this stub
                // turns into an 8 by 8 texture.
                Texture2D t = png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(8, 8);
                t.name = url;
                return t;
            }
        }

        private int BigEndian(int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }

        /// <summary>
        /// Lets go of the file's bytes; a bundle already taken stays.
        /// </summary>
        public void Dispose()
        {
            bytes = null;
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && bytes != null)
                {
                    bundle = new AssetBundle(System.Text.Encoding.UTF8.GetString(bytes));
                }
                return bundle;
            }
        }
    }

    public class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private bool unloaded;

        public Object mainAsset { get; private set; }

        internal AssetBundle(string text)
        {
            foreach (string line in text.Split('\n'))
            {
                string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length < 2)
                {
                    continue;
                }
                Object asset = words[1] == "audio" ? new AudioClip { name = words[0] } : (Object)Engine.Prefab(() => Model(words));
                assets[words[0]] = asset;
                if (mainAsset == null)
                {
                    mainAsset = asset;
                }
            }
        }

        private static GameObject Model(string[] words)
        {
            GameObject go = new GameObject(words[0], typeof(Renderer), typeof(BoxCollider), typeof(Animation));
            for (int i = 2; i < words.Length; i++)
            {
                string[] clip = words[i].Split('=');
                if (clip.Length == 2)
                {
                    go.animation.AddClip(new AnimationClip { name = clip[0], length = float.Parse(clip[1], CultureInfo.InvariantCulture) }, clip[0]);
                }
                else if (words[i] == "ground")
                {
                    new GameObject("Cube", typeof(Renderer)).transform.parent = go.transform;
                }
            }
            return go;
        }

        public bool Contains(string name)
        {
            return !unloaded && assets.ContainsKey(name);
        }

        public Object Load(string name)
        {
            Object asset;
            return !unloaded && assets.TryGetValue(name, out asset) ? asset : null;
        }

        /// <summary>
        /// unloadAllLoadedObjects is ignored. Afterwards Contains and Load answer false and null,
        /// but assets already loaded stay, whereas Unity destroys them when the argument is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            unloaded = true;
        }
    }
}
