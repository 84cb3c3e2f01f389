/*
 * Where an animation's sound comes from: none, its bundle clip, or the system music played through
 * PlayMusic.
 */
namespace CalmeZo.Systems.Chumlies
{
	public enum ChumlyAnimotionAudioSourceType
	{
		NONE=0,
		Assetbundle=1,
		System=2
	}

}
