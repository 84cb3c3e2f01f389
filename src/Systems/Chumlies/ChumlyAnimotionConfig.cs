/*
 * Mutable record of one animation: its clip name, wrap behaviour, sound source and optional audio
 * clip. ChumlyAssetbundle fills Audio after loading, and Chumly plays it.
 */
using UnityEngine;
namespace CalmeZo.Systems.Chumlies
{
	public class ChumlyAnimotionConfig
	{

		public ChumlyAnimotionConfig (string name, ChumlyAnimotionWrapMode wrapMode , ChumlyAnimotionAudioSourceType audioSourceType)
		{
			this.Name = name;
			this.AudioSourceType = audioSourceType;
			this.WrapMode = wrapMode;
		}

		public string Name {
			get;
			set;
		}

		public AudioClip Audio {
			get;
			set;
		}

		public ChumlyAnimotionWrapMode WrapMode {
			get;
			set;
		}

		public ChumlyAnimotionAudioSourceType AudioSourceType {
			get;
			set;
		}

}
}
