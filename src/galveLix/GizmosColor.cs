/*
 * Shared translucent gizmo colours: red and yellow, both at 15% opacity.
 */
using UnityEngine;

namespace galveLix {
	public class GizmosColor {
		public GizmosColor() {
		}
		
		public static readonly Color red = new Color(1.0f, 0.0f, 0.0f, 0.15f);
		public static readonly Color yellow = new Color(1.0f, 1.0f, 0.0f, 0.15f);
	}
}
