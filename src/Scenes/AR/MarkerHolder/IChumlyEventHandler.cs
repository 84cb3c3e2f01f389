/*
 * Callbacks for when a marker is tracked into a container or lost.
 */
using UnityEngine;
namespace CalmeZo.Scenes.AR.MarkerHolder
{
	public interface IChumlyEventHandler
	{

		void OnTrace (Transform container, int markID);


		void OnLose (int markID);

	}
}
