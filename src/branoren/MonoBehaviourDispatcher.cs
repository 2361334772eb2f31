/*
 * A MonoBehaviour that dispatches named events to listeners. Listeners are compared as
 * delegates, so removing with a new delegate of the same method works; a listener may remove
 * itself while the event is being dispatched.
 */
using System.Collections.Generic;

using UnityEngine;

namespace branoren
{
	public class MonoBehaviourDispatcher : MonoBehaviour
	{
		private readonly Dictionary<string, List<Function>> _listeners = new Dictionary<string, List<Function>>();

		public void addEventListener(string type, Function listener)
		{
			List<Function> list;
			if (!_listeners.TryGetValue(type, out list))
			{
				list = new List<Function>();
				_listeners[type] = list;
			}
			if (!list.Contains(listener)) list.Add(listener);
		}

		public void removeEventListener(string type, Function listener)
		{
			List<Function> list;
			if (_listeners.TryGetValue(type, out list)) list.Remove(listener);
		}

		protected void dispatchEvent(string type)
		{
			List<Function> list;
			if (!_listeners.TryGetValue(type, out list)) return;

			CustomEvent customEvent = new CustomEvent(type);
			foreach (Function listener in list.ToArray())
			{
				listener(customEvent);
			}
		}
	}
}
