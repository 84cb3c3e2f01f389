/*
 * Loads one character's asset bundle and prepares it for Chumly. The constructor builds fixed
 * animation configs. Load starts a coroutine on the context that downloads the bundle,
 * instantiates its FBX prefab hidden, finds the shadow ground, chooses the action list by whether
 * a Dance clip exists, and attaches audio clips from the bundle. The coroutine then raises
 * OnCompleted with a null error, or with the download error if the download fails. Unload destroys
 * the instance and the assets loaded from the bundle.
 */
using UnityEngine;
using CalmeZo.Systems;
using CalmeZo.Models;
using System.Collections;

namespace CalmeZo.Systems.Chumlies
{
	/// <summary>
	/// Chumlies asset bundle.
	/// contains the prefs and mesh and animation script;
	/// </summary>
	public class ChumlyAssetbundle 
	{

		/// <summary>
		/// Raised once per load, with a null error on success or the WWW error text when the
		/// download fails.
		/// </summary>
		public event OnChumlyAssetbundleHandler OnCompleted;

		/// <summary>
		/// 从assetbundle中读取的动画配置对象.
		/// </summary>
		private ChumlyAnimotionConfig[] AnimotionConfigs;

		private IContext context;

		/// <summary>
		/// Kept after loading so audio can be read from it and Unload can release it.
		/// </summary>
		private AssetBundle assetBundle;

		public ChumlyAssetbundle (IContext context, ChumlyInfo info)
		{
			this.context = context;
			this.chumlyInfo = info;

			this.SitAnimotion =  new ChumlyAnimotionConfig ("Sit", ChumlyAnimotionWrapMode.Loop, ChumlyAnimotionAudioSourceType.NONE);
			// Idle clip name as stored in the bundle; its audio lookup key is C_Defanlt.
			this.IdleAnimotion =  new ChumlyAnimotionConfig ("Defanlt", ChumlyAnimotionWrapMode.Loop, ChumlyAnimotionAudioSourceType.NONE);
			this.StartAnimotion =  new ChumlyAnimotionConfig ("Start", ChumlyAnimotionWrapMode.ToIdle, ChumlyAnimotionAudioSourceType.Assetbundle);
			this.DanceAnimotion =  new ChumlyAnimotionConfig ("Dance", ChumlyAnimotionWrapMode.ToIdle, ChumlyAnimotionAudioSourceType.System);
			this.PoseAnimotions = new ChumlyAnimotionConfig[]{ 
				new ChumlyAnimotionConfig("Pose01",ChumlyAnimotionWrapMode.ToEnd, ChumlyAnimotionAudioSourceType.Assetbundle),
				new ChumlyAnimotionConfig("Pose02",ChumlyAnimotionWrapMode.ToEnd, ChumlyAnimotionAudioSourceType.Assetbundle),
				new ChumlyAnimotionConfig("Pose03",ChumlyAnimotionWrapMode.ToEnd, ChumlyAnimotionAudioSourceType.Assetbundle),
				new ChumlyAnimotionConfig("Pose04",ChumlyAnimotionWrapMode.ToEnd, ChumlyAnimotionAudioSourceType.Assetbundle)
			};
		}

		public ChumlyAnimotionConfig SitAnimotion {
			get;
			private set;
		}

		public ChumlyAnimotionConfig IdleAnimotion {
			get;
			private set;
		}

		public ChumlyAnimotionConfig StartAnimotion {
			get;
			private set;
		}

		public ChumlyAnimotionConfig DanceAnimotion {
			get;
			private set;
		}

		/// <summary>
		/// Null until a successful load sets it; Chumly.PlayAction indexes into it.
		/// </summary>
		public ChumlyAnimotionConfig[] ActionAnimotions {
			get;
			private set;
		}

		public ChumlyAnimotionConfig[] PoseAnimotions {
			get;
			private set;
		}

		public ChumlyInfo chumlyInfo {
			get;
			private set;
		}


	

		public GameObject Fbx {
			get;
			private set;
		}

		public Renderer GroundRenderer {
			get;
			private set;
		}

		public virtual void Load ()
		{
			// Returns at once; results arrive only through OnCompleted.
			context.StartCoroutine (_load ());
		}

		private IEnumerator _load ()
		{
			TaskWatch taskWatch = new TaskWatch("chumly-"+chumlyInfo.markerId);
			taskWatch.Start();
			//scene assetbundle could may be downloaded.
			WWW www = new WWW (chumlyInfo.assetBundle);
			// Suspends until the download finishes, whether it succeeded or failed.
			yield return www;
			taskWatch.Report("www");

			if (!string.IsNullOrEmpty (www.error))
			{
				Debug.Log ("load chumly failure:" + www.error);
				taskWatch.Stop();
				if (OnCompleted != null)
					OnCompleted (this,www.error);
				www.Dispose ();
			} else
			{
				assetBundle = www.assetBundle;
				// The bundle reference is taken before the request is disposed.
				www.Dispose ();
				//load prefs
				GameObject prefs = (GameObject)assetBundle.Load ("FBX");
				// Yielding a plain object waits one frame before the coroutine continues.
				yield return prefs;
				taskWatch.Report("FBX");
				//instantiate
				Fbx = (GameObject)GameObject.Instantiate (prefs);
				yield return Fbx;
				taskWatch.Report("Instantiate");
				// Passing true allows the loaded prefab asset itself to be destroyed, leaving only
				// the instance.
				GameObject.DestroyImmediate (prefs, true);
				
				#region set initial renderer and animation
				//disable renderer of chumly,some mobile phone rendering not correct at begin. 把他隐藏起来
				Renderer[] rendererComponents = Fbx.GetComponentsInChildren<Renderer> (true);
				// Renderers and colliders, including inactive ones, stay off until Chumly.Show
				// enables them.
				foreach (Renderer component in rendererComponents)
				{
					component.enabled = false;
				}
				Collider[] colliderComponents = Fbx.GetComponentsInChildren<Collider> (true);
				foreach (Collider component in colliderComponents)
				{
					component.enabled = false;
				}
				//set GrondRenderer,The ground in chumly prefs is a plane and used for receive shadow.
				Transform transform = Fbx.transform;
				// The child named Cube is the shadow plane; without it GroundRenderer stays null
				// and Chumly skips hiding it.
				Transform groundTransform = transform.Find ("Cube");
				if (groundTransform != null)
				{
					GroundRenderer = groundTransform.GetComponent<Renderer> ();
				}
				//check animation clip from prefs,if prefs has Dance clip,chumly can will be Dance cheerful.
				//如果assetsbundle中发现有Dance动画则为初级版本
				taskWatch.Report("beforce Dance");
				Debug.Log ("transform=" + transform);
				Debug.Log ("animation=" + transform.animation);
				// A Dance clip puts DanceAnimotion first in the action rotation, giving three
				// actions; otherwise DanceAnimotion becomes null and only Action01 and Action02
				// rotate.
				if (transform.animation.GetClip ("Dance") != null){
					taskWatch.Report(" Dance");
					ActionAnimotions = new ChumlyAnimotionConfig[]{ 
						DanceAnimotion,
						new ChumlyAnimotionConfig ("Action01", ChumlyAnimotionWrapMode.ToEnd,ChumlyAnimotionAudioSourceType.Assetbundle),
						new ChumlyAnimotionConfig ("Action02", ChumlyAnimotionWrapMode.ToEnd,ChumlyAnimotionAudioSourceType.Assetbundle)
					};
					// Lists every config whose audio is looked up below, so its entries must match
					// the action array just built.
					AnimotionConfigs = new ChumlyAnimotionConfig[]{ 
						IdleAnimotion,
						SitAnimotion,
						StartAnimotion,
						DanceAnimotion,
						ActionAnimotions [1],
						ActionAnimotions [2],
						PoseAnimotions [0],
						PoseAnimotions [1],
						PoseAnimotions [2],
						PoseAnimotions [3]
					};
				}else {
					taskWatch.Report(" Dance else");
					DanceAnimotion = null;
					ActionAnimotions = new ChumlyAnimotionConfig[]{ 
						new ChumlyAnimotionConfig ("Action01", ChumlyAnimotionWrapMode.ToEnd,ChumlyAnimotionAudioSourceType.Assetbundle),
						new ChumlyAnimotionConfig ("Action02", ChumlyAnimotionWrapMode.ToEnd,ChumlyAnimotionAudioSourceType.Assetbundle)
					};
					AnimotionConfigs = new ChumlyAnimotionConfig[]{ 
						IdleAnimotion,
						SitAnimotion,
						StartAnimotion,
						ActionAnimotions [0],
						ActionAnimotions [1],
						PoseAnimotions [0],
						PoseAnimotions [1],
						PoseAnimotions [2],
						PoseAnimotions [3]
					};
				}
				#endregion

				#region initial animation config which loaded from assetbundle
				//更新动画设置，从Assetbundle中读取Audio。
				taskWatch.Report("Config");
				foreach (ChumlyAnimotionConfig c in AnimotionConfigs)
				{
					// Audio is found by prefix: the config named Start looks for C_Start, and
					// configs without such an asset keep a null Audio.
					string audioClipName = "C_" + c.Name;
					if (assetBundle.Contains (audioClipName))
					{
						AudioClip audioClip = (AudioClip)assetBundle.Load (audioClipName);		
						yield return audioClip;
						c.Audio = audioClip;
					}
				}
				#endregion
				taskWatch.Report("Audio");
				taskWatch.Stop();
				// Reached only on success, so a listener sees a null error exactly when Fbx and
				// the configs are ready.
				if (OnCompleted != null)
					OnCompleted (this, null);
			}
		}


		/// <summary>
		/// Unload this instance.
		/// 销毁chumly的资源
		/// </summary>
		public void Unload ()
		{
			// The guards allow Unload to be called after a failed or unfinished load.
			if (Fbx != null)
				GameObject.DestroyImmediate (Fbx);
			// Passing true also unloads the objects loaded from the bundle, such as the audio
			// clips.
			if (assetBundle != null)
				assetBundle.Unload (true);

		}
	}
}
