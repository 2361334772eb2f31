/*
 * Editor drawing helpers over Gizmos.
 */
using UnityEngine;

namespace branoren
{
	public static class GizmosLite
	{
		/// <summary>
		/// A line from 'from' to 'to' with an arrowhead at 'to': two strokes of arrowSize, each
		/// arrowAngle degrees off the line, turned about the line's own up axis.
		/// </summary>
		public static void drawLineArrowYZ(Vector3 from, Vector3 to, float arrowSize, float arrowAngle)
		{
			Gizmos.DrawLine(from, to);

			Vector3 direction = to - from;
			if (direction.sqrMagnitude < 1e-6f) return;

			Quaternion look = Quaternion.LookRotation(direction);
			Vector3 right = look * Quaternion.Euler(0f, 180f + arrowAngle, 0f) * Vector3.forward;
			Vector3 left = look * Quaternion.Euler(0f, 180f - arrowAngle, 0f) * Vector3.forward;
			Gizmos.DrawLine(to, to + right * arrowSize);
			Gizmos.DrawLine(to, to + left * arrowSize);
		}
	}
}
