using UnityEngine;

namespace CalmeZo.Main.HeadTrack
{
	/// <summary>
	/// Reads the head pose from the phone's gyroscope.
	/// </summary>
	public static class HeadTracking
	{
		public static void Initialize ()
		{
			Input.gyro.enabled = true;
		}

		public static Quaternion GetQuaternionUpdate ()
		{
			return Input.gyro.attitude;
		}
	}
}
