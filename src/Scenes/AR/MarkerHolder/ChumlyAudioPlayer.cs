/*
 * Drives two AudioSources on one object. The first plays music or a given clip, and the second
 * plays pose effects, so an effect can sound over the music. Start must run before any play call,
 * since it fetches both sources by order.
 */
using CalmeZo.Systems.Chumlies;
using UnityEngine;

namespace CalmeZo.Scenes.AR.MarkerHolder
{
	public class ChumlyAudioPlayer :  MonoBehaviour,IChumlyAudioPlayer {
		public AudioClip Music;
		public AudioClip PoseEffect1;
		public AudioClip PoseEffect2;
		AudioSource musicSource;
		AudioSource effectSource;
		// Use this for initialization
		void Start () {
			AudioSource[] sources = GetComponents<AudioSource> ();
			musicSource = sources[0];
			effectSource = sources[1];	
		}

		public void PlayAudio (AudioClip audioClip)
		{
			musicSource.Stop ();
			musicSource.clip = audioClip;
			musicSource.Play ();
		}

		public void PlayMusic () {
			musicSource.Stop ();
			musicSource.clip = Music;
			musicSource.Play ();
		}

		public void PlayPoseEffect(int index){
			// Only 0 and 1 are accepted. 0 plays PoseEffect1, 1 plays PoseEffect2, and any other
			// index is ignored.
			if (index > 1 || index < 0)
				return;
			effectSource.Stop ();
			effectSource.clip = index == 0 ? PoseEffect1 : PoseEffect2;
			effectSource.Play ();
		}

		public void Stop(){
			musicSource.Stop ();
			effectSource.Stop ();
		}

	}
}
