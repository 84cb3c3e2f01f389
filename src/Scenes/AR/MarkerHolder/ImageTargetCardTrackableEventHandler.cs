/*
 * Shows or hides the content under a Vuforia image target as it is found or lost. Start registers
 * with the TrackableBehaviour on the same object. Each status change then enables or disables
 * every child renderer and collider, inactive ones included, and records the result in
 * isBeingTracked.
 */
using UnityEngine;

using Vuforia;

namespace CalmeZo.Scenes.AR.MarkerHolder {
	public class ImageTargetCardTrackableEventHandler : MonoBehaviour, ITrackableEventHandler {
		public bool isBeingTracked;
		
		private TrackableBehaviour mTrackableBehaviour;
		
		private void Start () {
			mTrackableBehaviour = GetComponent<TrackableBehaviour> ();
			if (mTrackableBehaviour) {
				mTrackableBehaviour.RegisterTrackableEventHandler (this);
			}
		}
		
		#region ITrackableEventHandler implementation
		public void OnTrackableStateChanged (
			TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus) {
			// DETECTED, TRACKED and EXTENDED_TRACKED all count as visible, and any other status
			// hides the card's content.
			if (newStatus == TrackableBehaviour.Status.DETECTED
				|| newStatus == TrackableBehaviour.Status.TRACKED 
				|| newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED) {
				isBeingTracked = true;
				Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
				foreach (Renderer component in rendererComponents) {
					component.enabled = true;
				}
				Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
				foreach (Collider component in colliderComponents) {
					component.enabled = true;
				}
			} else {
				isBeingTracked = false;
				Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
				foreach (Renderer component in rendererComponents) {
					component.enabled = false;
				}
				Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
				foreach (Collider component in colliderComponents) {
					component.enabled = false;
				}
			}
		}
		#endregion
	}
}
