/*
 * Contract for an AR scene mode that can be switched on or off.
 */
namespace CalmeZo.Scenes.AR
{
	public interface IARSceneMode
	{
		void SetEnable (bool enabled);
    }
}
