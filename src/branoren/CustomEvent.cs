/*
 * The event object a MonoBehaviourDispatcher hands to its listeners.
 */
namespace branoren
{
	public class CustomEvent
	{
		public readonly string type;

		public CustomEvent(string type)
		{
			this.type = type;
		}
	}
}
