/*
 * Parameterless per-frame callback type, used for IContext.OnUpdate subscriptions.
 */
namespace CalmeZo.Systems
{
	public delegate void MonoBehaviourLifeCycleHandler ();
}
