namespace CalmeZo.Models
{
	/// <summary>
	/// Assetbundle's data transfer object
	/// </summary>
	public class ChumlyAudioInfo
	{		
		/// <summary>
		/// DanceAudio path
		/// </summary>
		public string DanceAudio{get;set;}
		/// <summary>
		/// LoveLivePoseAudio path
		/// </summary>
		public string LoveLivePoseAudio{get;set;}
		/// <summary>
		/// DaojianPoseAudio path
		/// </summary>
		public string DaojianPoseAudio{get;set;}
	}
}
