/*
 * A listener of a MonoBehaviourDispatcher's events.
 */
namespace branoren
{
	public delegate void Function(CustomEvent customEvent);
}
