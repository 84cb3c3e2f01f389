/*
 * Classifies a video by markers anywhere in its path: SBS_ means 3D, PMO_ means PMO, and neither
 * means normal.
 */
namespace CalmeZo.Systems.Vedio
{
	public class VedioFormart
	{
		public VedioFormart (string vedioPath)
		{
			VedioPath = vedioPath;
		}

		private static string FLAG_SBS = "SBS_";

		private static string FLAG_PMO = "PMO_";

		public string VedioPath {
			get;
			private set;
		}

		public bool IsNormalVedio ()
		{
			// True when neither marker is present.
			if (VedioPath.IndexOf (FLAG_SBS) > -1 || VedioPath.IndexOf (FLAG_PMO) > -1) {
				return false;
			} else {
				return true;
			}
		}
		
		public bool Is3DVedio ()
		{
			// A path holding both markers, such as a/SBS_PMO_x.mp4, counts as both 3D and PMO.
			if (VedioPath.IndexOf (FLAG_SBS) > -1) {
				return true;
			} else {
				return false;
			}
		}

		public bool IsPMOVedio ()
		{
			if (VedioPath.IndexOf (FLAG_PMO) > -1) {
				return true;
			} 
			
			return false;
		}


	}
}
