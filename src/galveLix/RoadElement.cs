/*
 * Base road piece. It draws its numbered waypoints in the editor and, at start, adapts the "Flora"
 * child to the level environment. In "Summer" it keeps the placed flora without shadows; otherwise
 * it swaps each flora child for a pooled decoration and hides the original.
 */
using System;
using UnityEngine;
using branoren;

namespace galveLix
{
	public class RoadElement : MonoBehaviour
	{
		public Type type;

		public void OnDrawGizmos()
        {
			// Scans Waypoint_1, Waypoint_2 and so on, stopping at the first missing number, so
			// with Waypoint_1, _2 and _4 only two spheres are drawn.
			for ( int i = 1; transform.Find("Waypoint_" + i) != null; i++ )
			{
				Transform tmpPositionMarker = transform.Find("Waypoint_" + i);

				Gizmos.color = Color.white;
				Gizmos.DrawSphere(tmpPositionMarker.position, 0.35f);
			}
        }

		public virtual void Start()
		{
			Environment environment = Level.instance.environment;

			if ( environment.floraDecoration != "Summer" )
			{
				Transform floraTransform = transform.Find("Flora");

				if ( floraTransform != null )
				{
					foreach ( Transform tmpChild in floraTransform )
					{
						// The pool key is the decoration name, "_" and the child name; the
						// instance's shadow is turned off, and it is parented here at the child's
						// local position.
						GameObject decorationInstance = ObjectPool.getInstance(environment.floraDecoration + "_" + tmpChild.name, true);
						Transform shadowTransform = decorationInstance.transform.Find("Shadow");
						shadowTransform.gameObject.SetActive(false);
						decorationInstance.transform.SetParent(transform, false);
						decorationInstance.transform.localPosition = tmpChild.localPosition;
					}

					floraTransform.gameObject.SetActive(false);
				}
			}
			else
			{
				Transform floraTransform = transform.Find("Flora");

				if ( floraTransform != null )
				{
					foreach ( Transform tmpChild in floraTransform )
					{
						Transform shadowTransform = tmpChild.Find("Shadow");
						shadowTransform.gameObject.SetActive(false);
					}
				}
			}
		}

		public enum Type
		{
			Straight,
			RoundSmooth,
			RoundSharp,
			Cross,
			Threshold,
			Blind
		}
	} // RoadElement
} // namespace galveLix
