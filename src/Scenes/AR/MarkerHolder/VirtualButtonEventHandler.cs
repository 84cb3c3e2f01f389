/*
 * Turns presses of the two child virtual buttons into one of three UnityEvents. A press marks its
 * button down and starts a half-second check. If both buttons are down by then, the check fires
 * OnDouble; otherwise it fires OnAction for dance or OnPose for pose, and it releases the buttons.
 */
using UnityEngine;
using System.Collections;
using Vuforia;

namespace CalmeZo.Scenes.AR.MarkerHolder {
	public class VirtualButtonEventHandler : MonoBehaviour, IVirtualButtonEventHandler {
		private VirtualButton dance;
		private VirtualButton pose;
		
		public UnityEngine.Events.UnityEvent OnPose;
		public UnityEngine.Events.UnityEvent OnAction;
		public UnityEngine.Events.UnityEvent OnDouble;
		
		private void Start () {
			VirtualButton[] vbs = GetComponentsInChildren<VirtualButton>();
            for (int i = 0; i < vbs.Length; i++) {
                vbs[i].RegisterEventHandler (this);
            }
			// The first VirtualButton child is taken as dance and the second as pose, so at least
			// two are required.
			dance = vbs [0];
			pose = vbs [1];
		}
		
		#region IVirtualButtonEventHandler implementation
		public void OnButtonPressed (VirtualButtonAbstractBehaviour vb) {
			switch(vb.VirtualButtonName) {
			case "dance":
				// Only a fresh press starts a check, because SetPressDown returns false while the
				// button is still down.
				if (dance.SetPressDown()) {
					StartCoroutine(CheckStatus());
				}
				break;
			case "pose":
				if (pose.SetPressDown()) {
					StartCoroutine(CheckStatus());
				}
				break;
			}
		}
		
		private IEnumerator CheckStatus () {
			yield return new WaitForSeconds (0.5f);
			if (dance.IsPressed && pose.IsPressed) {
				dance.SetPressUp();
				pose.SetPressUp();
				OnDouble.Invoke();
			}else if (dance.IsPressed) {
				dance.SetPressUp();
				OnAction.Invoke();
			}else if (pose.IsPressed) {
				pose.SetPressUp();
				OnPose.Invoke();
			}
		}

		/// <summary>
		/// Releases change nothing; only CheckStatus puts the buttons back up.
		/// </summary>
		public void OnButtonReleased (VirtualButtonAbstractBehaviour vb) {
			
		}
		#endregion
	}
}
