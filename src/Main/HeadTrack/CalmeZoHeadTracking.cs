using UnityEngine;

namespace CalmeZo.Main.HeadTrack
{
	/// <summary>
	/// A camera component to track head motion in VR.
	/// </summary>
	public class CalmeZoHeadTracking:  MonoBehaviour
	{
		/// <summary>
		/// Instantiated instance of this class.
		/// </summary>
		public static CalmeZoHeadTracking instance;
		public bool RectAble;

		/// <summary>
		/// Reverse the direction of tracking so everything is more natural.
		/// </summary>
		public bool IsInverse=true;
		public Vector2 RectZone= new Vector2(40,40);
		Quaternion initialRotation = Quaternion.identity;
		public Vector3 initialRotationEuler = new Vector3(-90, 0, 0);
		private bool recenter = false;
		
		// Use this for initialization
		void Start ()
		{
			instance = this;
			initialRotation = Quaternion.Euler(initialRotationEuler);
			HeadTracking.Initialize();
		}
		
		/// <summary>
		/// Reset camera's view so that the current direction becomes 0.
		/// </summary>
		public void ResetView(){
			recenter = true;
		}
		
		void Update ()
		{
			UpdateHeadTracking();
		}

		/// <summary>
		/// Update the camera's transform according to the head tracking quaternion data.
		/// Basically, it takes the difference between initialRotation and data.
		/// </summary>
		void UpdateHeadTracking()
		{
			Quaternion QuaternionUpdate=HeadTracking.GetQuaternionUpdate();
			
			// A recenter request takes this frame's reading as the new zero and leaves the camera
			// as it was for this frame.
			if (recenter) {
				initialRotation = QuaternionUpdate;
				recenter = false;
				return;
			}
			
			// The result is the rotation relative to the zero reference, so the reference
			// orientation maps to identity.
			Quaternion result= Quaternion.Inverse (initialRotation) * QuaternionUpdate;
			
			//auto subtract when reaches certain angle
			if(RectAble)
				{
					Vector3 angles= result.eulerAngles;
					bool needOffset=false;
					// Angles between RectZone and 360-RectZone are outside the allowed band. With
					// RectZone.x 40, that is 40 to 320 degrees.
					if(angles.x-RectZone.x>float.Epsilon &&angles.x- (360-RectZone.x)<float.Epsilon) {
						// Snaps to the nearer edge. With RectZone.x 40, 43 and 100 become 40 and 300
						// becomes 320.
						angles.x=angles.x<180? RectZone.x:360-RectZone.x;
						needOffset=true;
					}
					if(angles.y-RectZone.y>float.Epsilon &&angles.y- (360-RectZone.y)<float.Epsilon) {
						angles.y=angles.y<180? RectZone.y:360-RectZone.y;
						needOffset=true;
					}
					if(needOffset) {
						// Moves the reference by the clamped excess, so later frames continue from
						// the edge instead of jumping back.
						initialRotation=initialRotation*Quaternion.Euler(result.eulerAngles-angles);
						result=Quaternion.Euler(angles);
					}
				}
			
			transform.localRotation = IsInverse ?Quaternion.Inverse ( result):result;
		}
	}
	
}
