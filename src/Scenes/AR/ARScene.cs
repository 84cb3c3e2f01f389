/*
 * AR entry scene that persists across loads and switches between stereo and mono viewing. The
 * static Load stores the vision mode, then loads "ar" the first time and "arc" after that. Once
 * awake, the instance stays alive, registers as a ready checker and moves on to "arc" after a
 * second. SetEnable applies whichever mode was stored. The first enable marks the scene ready, and
 * later enables hide the loading screen.
 */
using System.Collections;
using CalmeZo.Main.HeadTrack;
using CalmeZo.Main.Mutual.Cursor;
using UnityEngine;
using CalmeZo.Daos.InteropServices;

namespace CalmeZo.Scenes.AR
{
	public class ARScene:  SKScene, SKScene.ISceneReadyChecker
	{
		private static bool IsInited;
		public static ARScene Instance { get; private set;}
		public event OnGUIButtonClickHandler OnGUIButtonClickEvent;
		public DoubleARSceneMode DoubleMode;
		public SingleARSceneMode SingleMode;
		public static ARVisionMode VisonMode {get; private set;}
		private ARVisionMode currentMode = ARVisionMode.Double;

		/// <summary>
		/// VisonMode is static, so SetEnable and DreamlandScene can read it later. withLoading
		/// chooses SceneLoader's loading flow over a bare async load.
		/// </summary>
		public static void Load(ARVisionMode mode, bool withLoading) {
			VisonMode = mode;

			string scene = IsInited ? "arc" : "ar";
			if(withLoading) SceneLoader.Load(scene);
			else Application.LoadLevelAsync(scene);
		}

		/// <summary>
		/// Default entry: stereo mode behind the loading screen.
		/// </summary>
		public static void Load() {
			Load (ARVisionMode.Double, true);
		}

		#region implemented abstract members of SKScene

		public override string SceneName {
			get {
				return "ar";
			}
		}
		#endregion

		#region implemented abstract members of ISceneReadyChecker

		public bool IsReady {get;set;}
		
		public void OnSceneReady()
		{
		}
		#endregion

		#region Common
		/// <summary>
		/// Setting IsInited here is what makes every later Load pick "arc" instead of "ar".
		/// </summary>
		protected override void Awake ()
		{
			base.Awake ();
			Instance = this;
			IsInited = true;
			DontDestroyOnLoad (this);
		}

		/// <summary>
		/// The level change in JumpToARC leaves this object alive because Awake made it persistent.
		/// </summary>
		protected override void Start ()
		{
            base.Start ();
            AddSceneReadyChecker(this);
            StartCoroutine (JumpToARC ());
				
		}

		/// <summary>
		/// Jumps to the "arc" scene.
		/// </summary>
		private IEnumerator JumpToARC()
		{
			yield return new WaitForSeconds(1.0f);
			Application.LoadLevelAsync ("arc");
		}
		/// <summary>
		/// Switches every child and every MonoBehaviour on this object on or off, this component
		/// included. Only an enabling call applies the stored mode and updates readiness.
		/// </summary>
		public void SetEnable(bool enabled)
		{
			for(int i=0,len=transform.childCount;i<len;i++)
				transform.GetChild(i).gameObject.SetActive(enabled);

			MonoBehaviour[] arr = GetComponents<MonoBehaviour>();
			foreach(MonoBehaviour mon in arr) mon.enabled=enabled;

			// The single-mode canvas follows the overall switch here, and in double mode the
			// branch below deactivates it again.
			SingleMode.Canvas.SetActive (enabled);

			if (enabled) {
				if (VisonMode == ARVisionMode.Double) {
					SingleMode.SetEnable (false);
					DoubleMode.SetEnable (true);
					EnableHeadTrack = true;
				} else {
					DoubleMode.SetEnable (false);
					SingleMode.SetEnable (true);
					EnableHeadTrack = false;
				}
				currentMode = VisonMode;

				// The first enable only sets IsReady. Later ones hide the loading screen directly.
				if(!IsReady){
					IsReady=true;
				}else{
					SceneLoader.Hide();
				}

			}
		}

		/// <summary>
		/// Going back from this scene loads "main".
		/// </summary>
		public override void OnPreScene ()
		{
			LoadScene ("main");
		}

		/// <summary>
		/// Raises the GUI button click.
		/// </summary>
		public void OnGUIButtonClick (string name)
		{
			if(OnGUIButtonClickEvent!=null)
				OnGUIButtonClickEvent(name);
		}

		#endregion
	}

	/// <summary>
	/// Stereo setup. Enabling forces landscape and activates both eyes, the canvas and the cursor.
	/// Disabling hides them but leaves the orientation unchanged.
	/// </summary>
	[System.Serializable]
	public class DoubleARSceneMode: IARSceneMode {
		public GameObject LeftEye; 
		public GameObject RightEye; 
		public GameObject Canvas; 
		public GameObject Cursor; 
		public void SetEnable(bool enabled) {
			if (enabled) Screen.orientation = ScreenOrientation.LandscapeLeft;
			LeftEye.SetActive (enabled);
			RightEye.SetActive (enabled);
			Canvas.SetActive (enabled);
			Cursor.SetActive (enabled);
		}
	}

	/// <summary>
	/// Mono setup. Enabling forces portrait. It switches the canvas object and only the camera
	/// component, not its GameObject.
	/// </summary>
	[System.Serializable]
	public class SingleARSceneMode: IARSceneMode {
		public GameObject Canvas; 
		public Camera MainCamera;
		public void SetEnable(bool enabled) {
			if (enabled) Screen.orientation = ScreenOrientation.Portrait;
			Canvas.SetActive (enabled);
			MainCamera.enabled = enabled;
		}
	}

	/// <summary>
	/// Survives scene loads but deactivates itself in its first Start. Quit hands off to the
	/// interop proxy.
	/// </summary>
	class ARSingleModeController :  MonoBehaviour {
		void Awake() {
			DontDestroyOnLoad (gameObject);
		}
		void Start() {
			gameObject.SetActive(false);
		}
        public void Quit()
        {
            InteropServicesProxy.Instance.quit();
		}
	}
}
