// Stand-in for the SPlugins movie-texture plug-in: no decoding. A load answers Success on a later
// frame when the file exists, else FileNotFound with a description; while playing, the position
// advances with game time.
using System.Collections;
using System.IO;
using UnityEngine;

namespace SPlugins.MovieTexture
{
    public abstract class AbstractMovieTextureComponent : MonoBehaviour
    {
        public enum ResultType
        {
            Success = 0,
            FileNotFound = 1
        }

        public enum CompletedType
        {
            Normal = 0
        }

        public delegate void OnLoadCompleted(ResultType resultType, string resultDescription);

        public delegate void OnPlayCompleted(CompletedType completedType);

        private double playStart;
        private int position;

        /// <summary>
        /// The file loaded, and whether it plays; for the host's view.
        /// </summary>
        public string Path { get; private set; }
        public bool IsPlaying { get; private set; }
        public bool Looping { get; private set; }

        public void LoadAsyncAtAbsolutePath(string path, OnLoadCompleted callback)
        {
            Stop();
            Path = path;
            StartCoroutine(Loading(path, callback));
        }

        public void LoadAsync(string name, OnLoadCompleted callback)
        {
            LoadAsyncAtAbsolutePath(Application.streamingAssetsPath + "/" + name, callback);
        }

        private IEnumerator Loading(string path, OnLoadCompleted callback)
        {
            yield return null;
            if (File.Exists(path))
            {
                callback(ResultType.Success, string.Empty);
            }
            else
            {
                callback(ResultType.FileNotFound, "no such file: " + path);
            }
        }

        public void Play(OnPlayCompleted callback)
        {
            if (!IsPlaying)
            {
                playStart = Engine.time;
                IsPlaying = true;
            }
        }

        public void Pause()
        {
            position = GetCurrentPosition();
            IsPlaying = false;
        }

        public void Stop()
        {
            position = 0;
            IsPlaying = false;
        }

        public void SeekTo(int milliseconds)
        {
            position = milliseconds;
            playStart = Engine.time;
        }

        public int GetCurrentPosition()
        {
            return IsPlaying ? position + (int)((Engine.time - playStart) * 1000) : position;
        }

        public void SetLooping(bool looping)
        {
            Looping = looping;
        }

        public void SetVolume(float volume)
        {
        }
    }

    public class SPluginsMovieTexture : AbstractMovieTextureComponent
    {
    }
}
