using UnityEngine;
using System.Collections;
using CalmeZo.Daos.InteropServices;

namespace CalmeZo.Scenes.Cinema {
	/// <summary>
	/// Cinema scene.
	/// Attribute name is as the same as its GameObject.
	/// </summary>
	public class CinemaScene : SKScene, SKScene.ISceneReadyChecker {
		/// <summary>
		/// Gets or sets a value indicating whether this instance is ready.
		/// </summary>
		/// <value><c>true</c> if this instance is ready; otherwise, <c>false</c>.</value>
		public bool IsReady { get; set; }
		
		public Transform HousemaidContainer;
	
		/// <summary>
		/// Raises the scene ready event.
		/// </summary>
		public void OnSceneReady () {
		
		}
		
		/// <summary>
		/// Gets the name of the scene.
		/// </summary>
		/// <value>The name of the scene.</value>
		public override string SceneName {
			get {
				return "cinema";
			}
		}
		
		/// <summary>
		/// Raises the pre scene event.
		/// </summary>
		public override void OnPreScene () {
			LoadScene ("main");
		}

		protected override void Start () {
			base.Start ();
			AddSceneReadyChecker (this);
			StartCoroutine (InitHousemaid());
		}
		
		/// <summary>
		/// Replaces the default seated character with the chosen one from an assetbundle; with no
		/// path set, the default stays.
		/// </summary>
		private IEnumerator InitHousemaid() {
			string chumlyPath = InteropServicesProxy.Instance.getChumlyInChinema();
			yield return chumlyPath;
			if (string.IsNullOrEmpty (chumlyPath)) {
				Debug.Log ("did not set the film mate yet.");
			} else {
				WWW bundle = new WWW (chumlyPath);
				yield return bundle;
				// On error, the bundle is skipped and the default character is kept.
				if (bundle.isDone && bundle.error != null){
					Debug.Log("load film mate failure " + bundle.error);
				}else{
					Object fbxPrefabs = bundle.assetBundle.Load ("FBX");
					yield return fbxPrefabs;

						GameObject fbx = (GameObject)Instantiate (fbxPrefabs);
						yield return fbx;
					// The copy stands alone, so the bundle is unloaded and a later visit can load it again.
					bundle.assetBundle.Unload (false);

					// Assumes the container already holds the default character as child 0.
					Destroy(HousemaidContainer.GetChild(0).gameObject);
					fbx.transform.parent = HousemaidContainer;
					fbx.transform.localScale = new Vector3 (2.029f, 2.029f, 2.029f);
					fbx.transform.localPosition = new Vector3 (0.064f, 0.472f, 0.108f);
					fbx.transform.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, 0f));
					Debug.Log("load film mate success");
					// Plays Sit once so the character ends in the sitting pose.
					fbx.animation.wrapMode = WrapMode.Once;
					fbx.animation.Play("Sit");
				}
				bundle.Dispose ();
			}
			
			// Ready is set on every path, including failures, so the scene does not wait forever.
			IsReady = true;
		}
	}
}
