/*
 * Shows a single figure or a ring of figures on a loaded background. A static LoadAs call stores
 * the background path, info and mode in static fields, then loads "chumly", and the new instance
 * reads those values. Start chooses the camera rig from ARScene.VisonMode. A coroutine then loads
 * the background and, on success, loads either one bundle or a chain of bundles one at a time.
 * Each bundle that produced a figure is unloaded when the scene is destroyed.
 */
using CalmeZo.Models;
using CalmeZo.Systems;
using CalmeZo.Systems.Chumlies;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CalmeZo.Scenes.AR.Dreamland
{
	public class DreamlandScene :  SKScene, IContext {
		private enum PlayMode
		{
			Single =1,
			Group =2
		}
		/// <summary>
		/// These are static so they carry the values from the LoadAs call across the scene load to
		/// this instance's Start.
		/// </summary>
		private static string Keeper_BackgroundAssetbunlePath;
		private static ChumlyInfo Keeper_ChumlyInfo;
		private static ChumlyGroupInfo Keeper_ChumlyGroupInfo;
		private static PlayMode Keeper_PlayMode;
		public DreamlandAduioPlayer AudioPlayer;
		public Transform HeadTransform;
		public Transform StageTransform;
		public GameObject MainCamera;
		public GameObject LeftEye;
		public GameObject RightEye;
		public Vector3 SingleVersion;
		public GameObject ChumlyContainerPref;
		/// <summary>
		/// Degrees between neighbouring figures in group mode. It is 360 divided by all children,
		/// group entries included, so 4 children give 90.
		/// </summary>
		float UnitEngle;
		ChumlyInfo[] chumlyInfos;
		int currentIndex=0;
		int total =0;
		List<ChumlyAssetbundle> chumlyAssetbundleList = new List<ChumlyAssetbundle>();

		public static void LoadAsSingleMode(string backgroundAssetbunlePath, ChumlyInfo info)
		{
			Keeper_BackgroundAssetbunlePath = backgroundAssetbunlePath;
			Keeper_ChumlyInfo = info;
			Keeper_PlayMode = PlayMode.Single;

			SceneLoader.Load("chumly");
		}
		public static void LoadAsGroupMode(string backgroundAssetbunlePath, ChumlyGroupInfo info)
		{
			Keeper_BackgroundAssetbunlePath = backgroundAssetbunlePath;
			Keeper_ChumlyGroupInfo = info;
			Keeper_PlayMode = PlayMode.Group;

			SceneLoader.Load("chumly");
		}

		#region implemented abstract members of SKScene

		public override string SceneName {
			get { return "chumly"; }
		}
		#endregion

		#region IContext
		public MonoBehaviourLifeCycleHandler OnUpdate {
			get;
			set;
		}
		#endregion

		#region Scene Flow Control

		/// <summary>
		/// Orientation is landscape in both modes. Single vision keeps only MainCamera, while
		/// double vision keeps the two eye objects.
		/// </summary>
		protected override void Start () {
			base.Start ();

			Screen.orientation = ScreenOrientation.LandscapeLeft;
			if (ARScene.VisonMode == ARVisionMode.Single) {
				DestroyImmediate (LeftEye);
				DestroyImmediate (RightEye);

				MainCamera.SetActive (true);
			} else {
				DestroyImmediate (MainCamera);
			}
			StartCoroutine (LoadBackGround ());
		}

		/// <summary>
		/// The loading screen is hidden whether the background failed or loaded. After a failure,
		/// no figure is loaded.
		/// </summary>
		IEnumerator LoadBackGround () {
			Debug.Log ("开始加载背景:" + Keeper_BackgroundAssetbunlePath);
			WWW bundle = new WWW (Keeper_BackgroundAssetbunlePath);
			yield return bundle;
			
			if (bundle.error != null)
				Debug.Log ("加载背景失败:"+bundle.error);
			else {
				GameObject obj = (GameObject)Instantiate (bundle.assetBundle.mainAsset);
				yield return obj;
				
				Debug.Log ("加载背景成功");
				
				// Unload(false) frees the bundle but keeps the already instantiated, 1.2-times
				// enlarged background in the scene.
				obj.transform.localScale = obj.transform.localScale * 1.2f;
				
				bundle.assetBundle.Unload (false);
				
				if(Keeper_PlayMode==PlayMode.Group) InitGourp();
				else InitSingle();
			}
			SceneLoader.Hide();
		}

		/// <summary>
		/// Runs whatever per-frame delegate has been set on this context, which objects built with
		/// it, such as Chumly, can use.
		/// </summary>
		void Update() {
			if(OnUpdate!=null) OnUpdate();
		}
		
		/// <summary>
		/// Only bundles that loaded without error were added, so failed ones are not unloaded here.
		/// </summary>
		void OnDestroy() {
			foreach(ChumlyAssetbundle ai in chumlyAssetbundleList) {
				ai.Unload();
			}
		}

		#endregion


		#region Single Mothod
		void InitSingle () {
			// Single mode moves the head to SingleVersion and loads one bundle. A load error
			// leaves the stage empty.
			HeadTransform.localPosition = SingleVersion;

			ChumlyAssetbundle assetbundle = new ChumlyAssetbundle (this, Keeper_ChumlyInfo);
			assetbundle.OnCompleted += OnSingleChumlyAssetbundleHandler;
			assetbundle.Load();
		}
		void OnSingleChumlyAssetbundleHandler (ChumlyAssetbundle chumlyAssetbundle, string error) {
			if (!string.IsNullOrEmpty (error)) return;

			// Placed at the stage origin, turned 180 degrees about Y and scaled by 3.
			Chumly  chumly = new Chumly (this,chumlyAssetbundle, AudioPlayer){
				transform = {
					parent = StageTransform,
					localPosition = new Vector3(0,0,0),
					localRotation= Quaternion.Euler(0, 180, 0),
					localScale = new Vector3(3,3,3)
				}
			};
			chumly.Show ();
			chumlyAssetbundleList.Add (chumlyAssetbundle);
		}
		#endregion

		#region Group Mothod
		/// <summary>
		/// With no children, 360f/0 is Infinity, and LoadNext then loads nothing.
		/// </summary>
		void InitGourp(){
			chumlyInfos = Keeper_ChumlyGroupInfo.children;
			
			total = chumlyInfos.Length;
			Debug.Log ("一共有" + total + "个角色等待加载");
			UnitEngle = 360f / total;
			LoadNext ();
		}
		/// <summary>
		/// Starts at most one bundle per call. The completion handler calls back in, so bundles
		/// load strictly one after another until currentIndex reaches total.
		/// </summary>
		void LoadNext () {
			if (currentIndex < total) {
				ChumlyInfo info = chumlyInfos[currentIndex];
                // A group entry is skipped by loading from the following entry instead.
                if (info.isGroup) {
                    currentIndex++;
                    LoadNext ();
                    return;
				}
				currentIndex ++;

				ChumlyAssetbundle assetbundle = new ChumlyAssetbundle (this, info);
				assetbundle.OnCompleted += OnGroupChumlyAssetbundleHandler;
				assetbundle.Load();
			}
		}
		void OnGroupChumlyAssetbundleHandler (ChumlyAssetbundle chumlyAssetbundle, string error)
		{
			if (string.IsNullOrEmpty (error)) {
				GameObject obj= (GameObject)Instantiate (ChumlyContainerPref);
				Transform tran=obj.transform;
				
				tran.parent = StageTransform;
				// currentIndex has already moved past the loaded entry, so the entry at index i
				// gets angle UnitEngle*(i+1). With 4 children, index 0 sits at 90 degrees and
				// index 3 at 360.
				tran.localRotation = Quaternion.Euler (new Vector3 (0, UnitEngle * currentIndex, 0));
				Chumly  chumly = new Chumly (this, chumlyAssetbundle, AudioPlayer){
					transform = {
						parent = tran,
						localPosition =  SingleVersion,
						localRotation= Quaternion.Euler (0, 0, 0),
						localScale = new Vector3(3,3,3)
					}
				};
				chumly.Show();
				chumlyAssetbundleList.Add (chumlyAssetbundle);
			}
			// Called on error too, so a failed bundle only leaves its slot empty and the chain
			// goes on.
			LoadNext ();
		}

		#endregion
		#region implemented abstract members of SKScene

		/// <summary>
		/// Going back reloads the AR scene in the current vision mode, behind the loading screen.
		/// </summary>
		public override void OnPreScene ()
		{
			ARScene.Load (ARScene.VisonMode, true);
		}

		#endregion


	}
}
