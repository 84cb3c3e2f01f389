using UnityEngine;

using CalmeZo.Systems;
using CalmeZo.Systems.Chumlies;
using CalmeZo.Models;
using CalmeZo.Scenes.AR.Dreamland;
using System.Collections;
using System.Collections.Generic;

namespace CalmeZo.Scenes.AR.MarkerHolder {
	/// <summary>
	/// Shows one chumly per traced marker, keeping lost ones in a hidden pool so a marker found
	/// again reuses its chumly instead of reloading the assetbundle.
	/// </summary>
	public class FrameMarkerManager : MonoBehaviour, IChumlyEventHandler, IContext {
		/// <summary>
		/// Chumly track manager.
		/// </summary>
		private ChumlyInfoManager chumlyInfoManager;
		
		/// <summary>
		/// Chumly assetbundle preloader.
		/// </summary>
		private ChumlyAssetbundlePreloader chumlyAssetbundlePreloader;
		
		/// <summary>
		/// The chumly audio player.
		/// </summary>
		public ChumlyAudioPlayer ChumlyAudioPlayer;
		
		/// <summary>
		/// Chumly show position.
		/// </summary>
		private readonly Vector3 ChumlyPosition = new Vector3(0f, 0f, 0f);
		
		/// <summary>
		/// Chumly show rotation.
		/// </summary>
		private readonly Quaternion ChumlyRotation = Quaternion.Euler(0f, 180f, 0f);
		
		/// <summary>
		/// Chumly show scale.
		/// </summary>
		private readonly Vector3 ChumlyScale = new Vector3(1f, 1f, 1f);
		
		/// <summary>
		/// Chumly pool capacity.
		/// </summary>
		public int ChumlyPoolCapacity = 5;
		
		/// <summary>
		/// Shown chumly pool.
		/// </summary>
		private Dictionary<int, Chumly> shownChumlyPool = new Dictionary<int, Chumly>();
		
		/// <summary>
		/// Hidden chumly pool.
		/// </summary>
		private Dictionary<int, Chumly> hiddenChumlyPool = new Dictionary<int, Chumly>();
		
		/// <summary>
		/// Whether tracing is stopped.
		/// </summary>
		private bool StopTraceFlag = true;
		
		/// <summary>
		/// The gui button click handler.
		/// </summary>
		private OnGUIButtonClickHandler onGUIButtonClickHandler;
		
		/// <summary>
		/// The attributes container.
		/// </summary>
		private Transform containerOnTrace;
		
		/// <summary>
		/// Gets or sets the life cycle handler which provide power of Life Cycle Manager.
		/// </summary>
		/// <value>The life cycle handler.</value>
		public MonoBehaviourLifeCycleHandler OnUpdate {
			get;
			set;
		}
		
		/// <summary>
		/// On Inspector start.
		/// </summary>
		private void Start () {
			onGUIButtonClickHandler = new OnGUIButtonClickHandler (OnGUIButtonClick);
			ARScene.Instance.OnGUIButtonClickEvent += onGUIButtonClickHandler;

			// Init runs as a coroutine; tracing stays stopped until the preloader reports
			// completion.
			StartCoroutine (Init ());
		}
		
		/// <summary>
		/// Periodically unifies focus the camera.
		/// </summary>
		/// <returns>The camera.</returns>
		private IEnumerator FocusCamera () {
			// Focus mode is set again every 3 seconds rather than once.
			while(true){
				Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
				yield return new WaitForSeconds(3f);
			}
		}
		
		/// <summary>
		/// Inspector update.
		/// </summary>
		private void Update () {
			if (OnUpdate != null) {
				OnUpdate ();
			}
		}
		
		/// <summary>
		/// Trims the hidden chumly pool down to the pool capacity.
		/// </summary>
		private void LateUpdate () {
			// Trims only the hidden pool, oldest enumeration order first. Example: capacity 5, 3
			// shown and 4 hidden gives 7, so 2 hidden entries go; shown chumlies are never
			// removed, so the total can stay above capacity.
			int rest = shownChumlyPool.Count + hiddenChumlyPool.Count;
			if (rest > ChumlyPoolCapacity) {
				rest -= ChumlyPoolCapacity;
				rest = hiddenChumlyPool.Count < rest ? hiddenChumlyPool.Count : rest;
				
				int count = 0;
				// Keys are collected first because a Dictionary cannot be modified while it is
				// being enumerated.
				int[] removals = new int[rest];
				foreach (KeyValuePair<int, Chumly> pair in hiddenChumlyPool) {
					if (count < rest) {
						removals[count] = pair.Key;
						count++;
					} else {
						break;
					}
				}
				foreach (int key in removals) {
					hiddenChumlyPool.Remove(key);
				}
			}
		}
		
		/// <summary>
		/// On inspector finalization .
		/// </summary>
		private void OnDestroy () {
			Debug.Log ("OnDestroy");
			ARScene.Instance.OnGUIButtonClickEvent -= onGUIButtonClickHandler;
			ARScene.Instance.SetEnable (false);
			// Destroyed before Init reached the preloader creation, there is nothing to dispose.
			if (chumlyAssetbundlePreloader != null)
				chumlyAssetbundlePreloader.Dispose ();
		}
		
		/// <summary>
		/// Inits chumly infos, frame markers and the preloader.
		/// </summary>
		private IEnumerator Init () {
			// Init Chumly Info
			chumlyInfoManager = new ChumlyInfoManager ();
			yield return chumlyInfoManager;
			
			// Init MarkerHolder
			FrameMarker[] frameMarkers = transform.GetComponentsInChildren<FrameMarker> ();
			yield return frameMarkers;
			foreach (FrameMarker holder in frameMarkers){
				// Markers with no chumly info are deactivated so they never raise trace events.
				ChumlyInfo info = chumlyInfoManager.FindChumlyInfo(holder.MarkID);
				yield return info;
				if(info == null){
					holder.Deactive();
				}else{
					holder.Active(this);
				}
			}
			
			// load preloader
			chumlyAssetbundlePreloader = new ChumlyAssetbundlePreloader(this, chumlyInfoManager.GetPreloadChumlyInfos(ChumlyPoolCapacity));
			chumlyAssetbundlePreloader.OnPreloadCompeleted += new OnPreloaderHandler(OnPreloadCompeleted);
			chumlyAssetbundlePreloader.Preload();
			
		}

		private void OnPreloadCompeleted(){
			ARScene.Instance.SetEnable (true);
			// Tracing opens only here, after preloading, so OnTrace before this point is ignored.
			StopTraceFlag = false;
			StartCoroutine (FocusCamera());
		}
		
		#region IChumlyEventHandler implementation

		public void OnAction () {
			if (StopTraceFlag) {
				return;
			}
			foreach(KeyValuePair<int, Chumly> pair in shownChumlyPool){
				pair.Value.PlayAction();
			}
		}

		public void OnPose (int inex) {
			if (StopTraceFlag) {
				return;
			}
			ChumlyAudioPlayer.PlayPoseEffect (inex);
			foreach(KeyValuePair<int, Chumly> pair in shownChumlyPool){
				pair.Value.PlayPose();
			}
		}

		public void OnDouble () {
			// Needs at least one shown chumly to pick the info passed to the single-mode scene.
			if (StopTraceFlag || shownChumlyPool.Count < 1) {
				return;
			}
			Debug.Log ("OnDouble");
			ChumlyInfo chumlyInfo = null;
			// Takes whichever shown chumly enumerates first; with several shown the choice is not
			// defined by marker.
			foreach(KeyValuePair<int, Chumly> pair in shownChumlyPool){
				chumlyInfo = pair.Value.chumlyAssetbundle.chumlyInfo;
				break;
			}
			DreamlandScene.LoadAsSingleMode (chumlyInfoManager.GetRandomScene (), chumlyInfo);
		}
		
		private void OnGUIButtonClick (string name) {
			switch (name) {
			case "A":
				OnAction();
				break;
			case "B":
				// -1 is passed as the pose index for the GUI button.
				OnPose(-1);
				break;
			case "M":
				OnDouble();
				break;
			}
		}

		public void OnTrace (Transform container, int markID) {
			Debug.Log ("OnTrace:" + markID + " " + StopTraceFlag);
			// A marker that already shows its chumly (detected, then tracked) keeps it.
			if (StopTraceFlag || shownChumlyPool.ContainsKey (markID)) {
				return;
			}
			
			// A cached chumly is moved back to the shown pool with no load, so this path keeps
			// tracing open.
			if (hiddenChumlyPool.ContainsKey (markID)) {
				// show cached
				Chumly chumly = hiddenChumlyPool [markID];
				hiddenChumlyPool.Remove (markID);
				shownChumlyPool.Add (markID, chumly);
				chumly.Show ();
			} else {
				// require chumly assetbundle
				ChumlyInfo info = chumlyInfoManager.FindChumlyInfo (markID);
				if (info.isGroup) {
					// load scene
					DreamlandScene.LoadAsGroupMode(chumlyInfoManager.GetRandomScene (), chumlyInfoManager.FindChumlyGroupInfo (info.groupId));
				} else {
					// Tracing is stopped while the assetbundle loads so a second marker cannot
					// start a parallel load and overwrite containerOnTrace.
					StopTraceFlag = true;
					containerOnTrace = container;
					chumlyAssetbundlePreloader.RequireChumlyAssetbundle (info, OnRequireChumlyAssetbundleHandler);
					Debug.Log ("RequireChumlyAssetbundle:" + markID);
				}
			}
		}
		
		private OnChumlyAssetbundleHandler _onRequireChumlyAssetbundleHandler;
		
		/// <summary>
		/// The delegate is created once and reused for every load request.
		/// </summary>
		private OnChumlyAssetbundleHandler OnRequireChumlyAssetbundleHandler {
			get { 
				if (_onRequireChumlyAssetbundleHandler == null) { 
					_onRequireChumlyAssetbundleHandler = new OnChumlyAssetbundleHandler (OnChumlyAssetbundleLoaded); 
				}  
				return _onRequireChumlyAssetbundleHandler; 
			} 
		}
		
		private void OnChumlyAssetbundleLoaded(ChumlyAssetbundle chumlyAssetbundle, string error){
			Debug.Log ("OnChumlyAssetbundleLoaded:" + error);
			if(string.IsNullOrEmpty(error)){
				Chumly chumly = new Chumly(this, chumlyAssetbundle, ChumlyAudioPlayer);
				chumly.transform.parent = containerOnTrace;
				chumly.transform.localPosition = ChumlyPosition;
				chumly.transform.localRotation = ChumlyRotation;
				chumly.transform.localScale = ChumlyScale;
				// Add throws if this marker already has a shown chumly.
				shownChumlyPool.Add(chumlyAssetbundle.chumlyInfo.markerId, chumly);
				chumly.Show();
				Debug.Log("chumly.Show");
			}
			// Tracing reopens whether or not the load failed; on error nothing is shown and the
			// marker can be traced again.
			StopTraceFlag = false;
		}

		public void OnLose (int markID) {
			// Losing a marker only hides its chumly; LateUpdate decides later whether it is
			// dropped.
			if (StopTraceFlag || !shownChumlyPool.ContainsKey (markID)) {
				return;
			}
			Chumly chumly = shownChumlyPool [markID];
			chumly.Hide ();
			shownChumlyPool.Remove (markID);
			hiddenChumlyPool.Add (markID, chumly);
		}
		
		#endregion
		
		#region IContext implementation
		Coroutine IContext.StartCoroutine (IEnumerator routine) {
			return StartCoroutine(routine);
		}
		
		void IContext.StopCoroutine (IEnumerator routine) {
			StopCoroutine(routine);
		}
		#endregion
	}
}
