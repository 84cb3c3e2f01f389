/*
 * SKScene is the base class for scenes. It handles the back key, optional head tracking, and the
 * handoff from the loading screen. Awake publishes the instance as Current, so components in the
 * scene can register ISceneReadyChecker objects with it. Start waits until every checker is ready,
 * then asks SceneLoader to hide, and calls OnSceneReady on each checker once the hide completes.
 * While head tracking is enabled, each LateUpdate turns HeadTrackTarget by the camera rotation
 * measured against a reference rotation. That reference is reset by ResetView and can be clamped
 * to a rectangular angle limit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CalmeZo.Main.HeadTrack;

namespace CalmeZo.Scenes
{
    public abstract  class SKScene : MonoBehaviour
    {
        [HideInInspector, SerializeField]
        private bool _enableHeadTrack;
        [HideInInspector, SerializeField]
        private bool _isInverse;
        [HideInInspector, SerializeField]
        private bool _enableRectLimite;
        /// <summary>
        /// The limit is given in degrees per axis: x bounds the pitch Euler angle and y bounds the
        /// yaw. The default is 40 each way.
        /// </summary>
        [HideInInspector, SerializeField]
        private Vector2 _rectLimite= new Vector2(40f,40f);
        [SerializeField, HideInInspector]
        private Transform _headTrackTarget;

        public abstract string SceneName { get; }

        /// <summary>
        /// The most recent Awake wins. The movie texture components read this in their Start to
        /// register as checkers.
        /// </summary>
        public static SKScene Current;


        protected virtual void Awake()
        {
            Current = this;
        }

        protected virtual void Start()
        {
            // When no target is assigned, the scene rotates its own transform.
            StartCoroutine(CheckReadyStatus());
            if (_headTrackTarget == null)
            {
                _headTrackTarget = transform;
            }
            if (EnableHeadTrack)
            {
                // Initialization happens only when tracking is enabled at Start. Setting
                // EnableHeadTrack to true later starts HeadTrack calls without running this.
                HeadTracking.Initialize();
            }
        }
        
        protected virtual void LateUpdate()
        {
            // GetKeyDown fires once per press, however long the key is held.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnPreScene();
            }
            if (EnableHeadTrack)
            {
                HeadTrack();
            }
        }

        public void LoadScene(string sceneName)
        {
            SceneLoader.Load(sceneName);
        }

        public bool EnableHeadTrack
        {
            get { return _enableHeadTrack; }
            set { _enableHeadTrack = value; }
        }

        public bool IsInverse
        {
            get { return _isInverse; }
            set { _isInverse = value; }
        }

        public bool EnableRectLimite
        {
            get { return _enableRectLimite; }
            set
            {
                // Outside play mode the value is stored. During play, assignments are ignored
                // without notice, and the same holds for RectLimite and HeadTrackTarget.
                if (!Application.isPlaying)
                {
                     _enableRectLimite = value;
                }
            }
        }

        public Vector2 RectLimite
        {
            get { return _rectLimite; }
            set { 
                if (!Application.isPlaying)
                {
                    _rectLimite = value;
                }
            }
        }

        public Transform HeadTrackTarget
        {
            get { return _headTrackTarget; }
            set { if (!Application.isPlaying)
                {
                    _headTrackTarget = value;
                }
            }
        }

        public abstract void OnPreScene();

        /// <summary>
        /// Serves as the reference that camera rotations are measured against. It starts at a -90
        /// degree pitch and is replaced when ResetView is called.
        /// </summary>
        private Quaternion initialRotation = Quaternion.Euler(-90, 0, 0);

        private bool recenter;

        public void ResetView()
        {
            // Takes effect on the next HeadTrack call. That call stores the current camera
            // rotation as the reference, so the view then reads as facing straight ahead.
            recenter = true;
        }

        private void HeadTrack()
        {
            var cameraRotation = HeadTracking.GetQuaternionUpdate();
            if (recenter)
            {
                // The recenter frame returns early, so the target keeps its previous rotation for
                // one frame.
                initialRotation = cameraRotation;
                recenter = false;
                return;
            }

            // Gives the camera rotation relative to the reference. A camera exactly at the
            // reference yields identity.
            var rotation = Quaternion.Inverse(initialRotation) * cameraRotation;

            if (EnableRectLimite)
            {
                Vector3 euler = rotation.eulerAngles;
                bool needOffset = false;
                // Euler angles lie in 0 to 360, so the allowed zone is 0 to limit plus 360-limit
                // to 360. Only angles strictly between limit and 360-limit get clamped. With limit
                // 40, a pitch of 30 or 330 passes and 100 is clamped.
                if (euler.x - RectLimite.x > float.Epsilon)
                {
                    if (euler.x - (360f - RectLimite.x) < float.Epsilon)
                    {
                        // Snaps to the nearer edge: below 180 goes to limit, otherwise to
                        // 360-limit. With limit 40, 43 and 100 become 40 and 300 becomes 320.
                        euler.x = (euler.x < 180f) ? RectLimite.x : 360f - RectLimite.x;
                        needOffset = true;
                    }
                }

                if (euler.y - RectLimite.y > float.Epsilon)
                {
                    if (euler.y - (360f - RectLimite.y) < float.Epsilon)
                    {
                        euler.y = (euler.y < 180f) ? RectLimite.y : 360f - RectLimite.y;
                        needOffset = true;
                    }
                }

                if (needOffset)
                {
                    // Folds the excess angle into the reference. If the head keeps turning past
                    // the edge, later frames measure from the shifted reference, so the view stays
                    // at the edge and does not jump back.
                    initialRotation = initialRotation * Quaternion.Euler(rotation.eulerAngles - euler);
                    rotation = Quaternion.Euler(euler);
                }
            }
            
            // With IsInverse set, the target turns against the head instead of with it.
            HeadTrackTarget.localRotation = IsInverse ? Quaternion.Inverse(rotation) : rotation;
        }

        private List<ISceneReadyChecker> _checkers;

        private List<ISceneReadyChecker> checkers
        {
            get
            {
                if (_checkers == null)
                {
                    _checkers = new List<ISceneReadyChecker>();
                }
                return _checkers;
            }
        }

        public void AddSceneReadyChecker(ISceneReadyChecker checker)
        {
            checkers.Add(checker);
        }

        private IEnumerator CheckReadyStatus()
        {
            yield return new WaitForSeconds(1.5f);
            // Readiness is polled only after 1.5 seconds, and then once per frame. Checkers added
            // in other components' Start are counted before the first poll. One checker that never
            // becomes ready keeps the loading screen up.
            while (!IsReady())
            {
                yield return new WaitForEndOfFrame();
            }
            SceneLoader.Hide(OnSceneLoaderHide);
            yield break;
        }

        /// <summary>
        /// Every checker is notified once, after the loader has gone. The list is then dropped, so
        /// IsReady returns true from then on.
        /// </summary>
        private void OnSceneLoaderHide()
        {
            if (_checkers == null)
            {
                return;
            }
            foreach (var c in _checkers)
            {
                c.OnSceneReady();

            }
            _checkers = null;
        }

        private bool IsReady()
        {
            // With no registered checkers, the scene counts as ready at once.
            if (_checkers == null)
            {
                return true;
            }
            foreach (var c in _checkers)
            {
                if (!c.IsReady)
                {
                    return false;
                }
            }
            return true;
        }

        public interface ISceneReadyChecker
        {
            bool IsReady { get; }
            void OnSceneReady();
        }
    }
}
