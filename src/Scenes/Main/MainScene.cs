using UnityEngine;
using CalmeZo.Scenes.AR;

namespace CalmeZo.Scenes.Main {
	/// <summary>
	/// Main scene.
	/// Attribute name is as the same as its GameObject.
	/// </summary>
	public class MainScene : SKScene {
		public GameObject MainMenu;
		public Menu SubMenu;
		public Recenter Recenter;
		
		/// <summary>
		/// Gets the name of the scene.
		/// </summary>
		/// <value>The name of the scene.</value>
		public override string SceneName {
			get {
				return "main";
			}
		}
		
		/// <summary>
		/// On the inspectorer start.
		/// </summary>
		protected override void Start () {
			base.Start ();
		}
		
		/// <summary>
		/// On late update.
		/// </summary>
		protected override void LateUpdate () {
			base.LateUpdate ();
			// Portrait is switched to landscape left in every frame; other orientations are left
			// alone.
			if(Screen.orientation == ScreenOrientation.Portrait){
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
		}
		
		/// <summary>
		/// Raises the pre scene event.
		/// </summary>
		public override void OnPreScene () {
			// Going back from the main scene quits through the interop proxy.
			Daos.InteropServices.InteropServicesProxy.Instance.quit();
		}
		
		/// <summary>
		/// On button clicked.
		/// </summary>
		/// <param name="buttonName">Button name.</param>
		public void OnButtonClickHandler(string buttonName) {
			switch (buttonName) {
			case "Vedio":
				MainMenu.SetActive (false);
				SubMenu.Show(Menu.MenuType.Vedio);
				break;
			case "Cinema":
				MainMenu.SetActive (false);
				SubMenu.Show(Menu.MenuType.Cenima);
				break;
			case "Game":
				MainMenu.SetActive (false);
				SubMenu.Show(Menu.MenuType.Game);
				break;
			case "AR":
				ARScene.Load ();
				break;
			case "Recenter":
				MainMenu.SetActive (false);
				Recenter.Show (OnRecenterCallback);
				break;
			case "Snoop":
                LoadScene("snoop");
                break;
			case "SubBack":
				SubMenu.Hide ();
				MainMenu.SetActive (true);
				break;
			}
		}
		
		/// <summary>
		/// The menu comes back and the view is reset when recentring ends.
		/// </summary>
		private void OnRecenterCallback () {
			MainMenu.SetActive (true);
			ResetView ();
		}
	}
}
