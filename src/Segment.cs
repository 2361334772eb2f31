/*
 * A path segment: an ordered waypoint list plus lists of the segments that follow and precede it,
 * so segments link into a graph. Its length is the sum of distances between consecutive waypoints,
 * computed on the first request and then cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class Segment
{
	public string name = string.Empty;
	
	[HideInInspector]
	public List<Segment> NextSegments = new List<Segment>();

	[HideInInspector]
	public List<Segment> PrevSegments = new List<Segment>();
	
	public List<Waypoint> _waypoints = new List<Waypoint>();

	/// <summary>
	/// The value -1 means not yet computed. The cache is never cleared, so moving waypoints later
	/// keeps the old length.
	/// </summary>
	private float _lenght = -1;

	public Segment(List<Waypoint> waypoints)
	{
		// Stores the caller's list instance itself, so later changes to that list show up here.
		_waypoints = waypoints;
	}

	public Segment(Waypoint waipoint)
	{
		this._waypoints.Add(waipoint);
	}

	public Waypoint GetFirstWaypoint()
	{
		// Throws on an empty list, as does GetLastWaypoint.
		return this._waypoints[0];
	}

	public Waypoint GetLastWaypoint()
	{
		return this._waypoints[this._waypoints.Count - 1];
	}

	public List<Waypoint> GetIntermediateWaypoints()
	{
		// Returns a new list without the first and last entries, or null when there are two
		// waypoints or fewer.
		if (this._waypoints.Count > 2)
		{
			List<Waypoint> intermediateWaypoints = new List<Waypoint>( _waypoints );

			intermediateWaypoints.Remove(_waypoints[0]);
			intermediateWaypoints.Remove(_waypoints[_waypoints.Count - 1]);
			return intermediateWaypoints;
		}
		return null;
	}

	public float GetLenght()
	{
		if( _lenght == -1 )
		{
			_lenght = 0;
			// A single waypoint yields a length of 0.
			for( int i = 1; i < this._waypoints .Count; i++ )
			{
				_lenght += Vector3.Distance ( this._waypoints[i-1].transform.position, this._waypoints[i].transform.position );
			}
		}
		
		return _lenght;
	}
}
