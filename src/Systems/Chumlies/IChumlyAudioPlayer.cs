/*
 * Sound output that a Chumly uses: a bundle clip for each animation, or shared music.
 */
using UnityEngine;

namespace CalmeZo.Systems.Chumlies
{
	public interface IChumlyAudioPlayer
	{
		void PlayMusic();
		void PlayAudio (AudioClip audioClip);
	}
}
