using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// A node in a directed waypoint graph. NextWaypoints comes from the Inspector or from
/// AddNextWaypoint. In Awake each waypoint adds itself to the PrevWaypoints of its successors, so
/// the backward links exist only after every waypoint has woken. Forks are detected once in Awake.
/// The gizmos mark start, junction and plain nodes and draw arrows to each successor.
/// </summary>
public class Waypoint : MonoBehaviour
{
	public bool IsStart;

    [HideInInspector]
    public List<Waypoint> PrevWaypoints = new List<Waypoint>();
	public List<Waypoint> NextWaypoints = new List<Waypoint> ();
	public Color _gizmosColor = Color.blue;
	/// <summary>
	/// Set only in Awake, so successors added later through AddNextWaypoint do not change IsForked.
	/// </summary>
	private bool _isForked;

    void Awake()
    {
        foreach (Waypoint wp in NextWaypoints)
        {
            // The Contains check keeps a predecessor from being listed twice if Awake runs again
            // or the successor already holds it.
            if (!wp.PrevWaypoints.Contains(this))
            {
                wp.PrevWaypoints.Add(this);
            }
        }
        if (NextWaypoints.Count > 1)
        {
            _isForked = true;
        }
    }

	public void AddNextWaypoint(Waypoint waypoint)
	{
		NextWaypoints.Add(waypoint);
	}

	public Vector3 GetPosition()
	{
		return transform.position;
	}

	public bool IsForked
	{
		get
		{
			return _isForked;
		}
	}

	public void SetGizmosColor(Color color)
	{
		_gizmosColor = color;
	}

	public Waypoint GetNextWaypoint()
	{
		// Always takes the first branch; an empty NextWaypoints list makes the indexer throw.
		return GetNextWaypoint(0);
	}

	public Waypoint GetNextWaypoint(int num)
	{
		return NextWaypoints[num];
	}

	public Waypoint GetPrevWaypoint(int num)
	{
        // An out-of-range index is clamped into the list and logged; for example, num 5 with two
        // predecessors returns index 1.
        if (num < 0 || num > PrevWaypoints.Count - 1)
        {
            num = Mathf.Clamp(num, 0, PrevWaypoints.Count - 1);
            Console.error("PrevWaypoints [num] is CLAMPED!");
        }
		return PrevWaypoints[num];
	}

    void OnDrawGizmos()
    {
        // A start node gets a tall post with a red-centred sphere; a junction with more than one
        // predecessor or successor gets a shorter post; any other node gets a small sphere.
        if (IsStart)
        {
            Gizmos.color = _gizmosColor;
            Gizmos.DrawSphere(transform.position + Vector3.up * 5f, 2);
            Gizmos.DrawRay(transform.position, Vector3.up * 5f);
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(transform.position + Vector3.up * 5f, 1);
        }
        else if (PrevWaypoints.Count > 1 || NextWaypoints.Count > 1)
        {
            Gizmos.color = _gizmosColor;
            Gizmos.DrawRay(transform.position, Vector3.up * 3f);
            Gizmos.DrawSphere(transform.position + Vector3.up * 3f, 1);
        }
		else
		{
			Gizmos.color = _gizmosColor;
			Gizmos.DrawSphere(transform.position, 0.5f);
		}
		// At a fork each arrow takes its target's colour so the branches can be told apart;
		// otherwise arrows use this node's colour.
		if(NextWaypoints.Count > 1)
		{
			foreach(Waypoint waypointNext in NextWaypoints)
			{
				Gizmos.color = waypointNext._gizmosColor;
				UtilsGizmos.DrawLineArrowYZ(transform.position, waypointNext.transform.position, 3.5f, 30.0f);
				
			}
		}
		else
		{
			foreach(Waypoint waypointNext in NextWaypoints)
			{
				Gizmos.color = _gizmosColor;
				UtilsGizmos.DrawLineArrowYZ(transform.position, waypointNext.transform.position, 3.5f, 30.0f);
			}
		}
    }
}
