/*
 * Vuforia marker behaviour that forwards tracking changes to an IChumlyEventHandler. Active stores
 * the handler and registers for state changes. Each change reports the marker ID as traced,
 * together with this transform, or as lost.
 */
using UnityEngine;

namespace CalmeZo.Scenes.AR.MarkerHolder
{
	public class FrameMarker: Vuforia.MarkerAbstractBehaviour,Vuforia.ITrackableEventHandler {
		private IChumlyEventHandler handler;

		#region Marker control
		
		public int MarkID {
			get { return Marker.MarkerID; }
		}
		
		public void Active (IChumlyEventHandler handler)
		{
			this.handler=handler;
			RegisterTrackableEventHandler (this);
		}
		
		public void Deactive () {
			enabled = false;
			gameObject.SetActive(false);
		}
		
		#endregion

		public void OnTrackableStateChanged(Vuforia.TrackableBehaviour.Status previousStatus,Vuforia.TrackableBehaviour.Status newStatus) {
			// Repeated statuses and calls made before the marker exists are ignored. Any status
			// other than the three found states below counts as lost.
			if (Marker == null || previousStatus == newStatus)
				return;
			
			switch (newStatus) {
				case Vuforia.TrackableBehaviour.Status.DETECTED:
				case Vuforia.TrackableBehaviour.Status.TRACKED:
				case Vuforia.TrackableBehaviour.Status.EXTENDED_TRACKED:
					handler.OnTrace (transform,MarkID);
					break;
				default:
					handler.OnLose (MarkID);
					break;
			}
		}
	}
}
