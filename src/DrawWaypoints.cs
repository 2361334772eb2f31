/*
 * In the editor gizmo pass, the child transforms are reread and optionally renamed Waypoint_1,
 * Waypoint_2 and so on. Each one gets a sphere shaded along a color gradient and an arrow from the
 * waypoint before it.
 */
using UnityEngine;

public class DrawWaypoints : MonoBehaviour
{
	Transform[] points;
	
	public Color startColor = Color.blue;
	public Color endColor   = Color.red;
	public bool nameCorrection = true;
	
	private Color _lerpColor;
	
	void OnDrawGizmos()
	{
		points = this.GetComponentsInChildren<Transform>();
		
		// Starts at 1 because GetComponentsInChildren also returns this object's own transform, at
		// index 0.
		for (int i = 1; i < points.Length; i++)
		{
			if(nameCorrection)
			{
				points[i].gameObject.name = "Waypoint_"+i.ToString();
			}
			
			// With four children Length is 5, so the blend runs 0.2 to 0.8 and endColor is never
			// fully reached.
			_lerpColor = Color.Lerp(startColor, endColor, ((float)i/(float)points.Length));
			Gizmos.color = _lerpColor;
			Gizmos.DrawSphere(points[i].transform.position, 1.0f);
			if(i==1)
			{	
				// The first waypoint's arrow starts at the last one, which closes the loop.
				branoren.GizmosLite.drawLineArrowYZ(points[points.Length-1].transform.position,points[i].transform.position,3.5f,30);
			}
			else
			{
				branoren.GizmosLite.drawLineArrowYZ(points[i-1].transform.position,points[i].transform.position,3.5f,30);
			}
		}
    }
}
