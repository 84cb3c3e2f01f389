/*
 * Callback type for a GUI button click, given the button's name.
 */
namespace CalmeZo.Scenes.AR
{
	public delegate void OnGUIButtonClickHandler (string buttonName);
}
