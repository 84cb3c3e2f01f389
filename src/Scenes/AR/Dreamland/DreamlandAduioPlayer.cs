/*
 * Plays clips through the one AudioSource fetched in Start, stopping any current clip first.
 * PlayMusic does nothing here.
 */
using CalmeZo.Systems.Chumlies;
using UnityEngine;

namespace CalmeZo.Scenes.AR.Dreamland
{
	public class DreamlandAduioPlayer :  MonoBehaviour,IChumlyAudioPlayer {
		AudioSource source;
		// Use this for initialization
		void Start () {
			source = GetComponent<AudioSource> ();	
		}

		public void PlayAudio (AudioClip audioClip)
		{
			source.Stop ();
			source.clip = audioClip;
			source.Play ();
		}

		public void PlayMusic () {}

		public void Stop(){
			source.Stop ();
		}

	}
}
