/*
 * Draws an editor wire sphere of radius 1 at each child, shading from startColor toward endColor
 * by child order.
 */
using UnityEngine;
using galveLix;

public class DrawSpawnPoints : MonoBehaviour {
	private Color _lerpColor;
	public Color startColor = Color.blue;
	public Color endColor = Color.red;

	void OnDrawGizmos() {
		for (int i = 0; i < transform.childCount; i++) {
			// With 4 children t is 0, 0.25, 0.5 and 0.75, so the last sphere never reaches
			// endColor exactly.
			_lerpColor = Color.Lerp(startColor, endColor, (float)i / transform.childCount);
			Gizmos.color = _lerpColor;
			Gizmos.DrawWireSphere(transform.GetChild(i).transform.position, 1);
		}
	}
}
