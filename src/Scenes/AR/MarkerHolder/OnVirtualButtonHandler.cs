/*
 * Parameterless callback type for a virtual button event.
 */
namespace CalmeZo.Scenes.AR.MarkerHolder
{
	public delegate void OnVirtualButtonHandler ();
}
