/*
 * A Vuforia virtual button that keeps a pressed flag and swaps its material texture between
 * StatusNormal and StatusDown to match.
 */
using UnityEngine;
using Vuforia;

namespace CalmeZo.Scenes.AR.MarkerHolder {
	public class VirtualButton : VirtualButtonAbstractBehaviour {
		public Texture StatusNormal;
		public Texture StatusDown;
		
		public bool IsPressed { get; private set; }
		
		private void Start () {
			renderer.material.mainTexture = StatusNormal;
		}
		
		/// <summary>
		/// Returns false when the button is already down, so a repeated press reports nothing new.
		/// </summary>
		public bool SetPressDown () {
			if (IsPressed) {
				return false;
			}
			IsPressed = true;
			renderer.material.mainTexture = StatusDown;
			return true;
		}
		
		public void SetPressUp () {
			IsPressed = false;
			renderer.material.mainTexture = StatusNormal;
		}
	}
}
