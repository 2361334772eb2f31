/*
 * Base for scripted tasks: subclasses override start, which receives the current level, plus
 * report and finish. The base start only warns that the task is empty.
 */
using UnityEngine;

namespace galveLix {
	public class Task {
		public Task() {
		}
		
		public virtual void start(Level level) {
			Console.warning("Task is empty.");
		}
		
		public virtual void report() {
		}
		
		public virtual void finish() {
		}
	}
}
