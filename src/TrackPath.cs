/*
 * Holds a race track's waypoints as a closed loop: the index after the last wraps to 0, and the
 * index before 0 wraps to the last. SetWaypoints copies the list, reverses it if requested, and
 * caches the count and the full lap length. The distance helpers add up straight segments between
 * waypoint positions. GetNearestWaypoint searches forward from a car's current waypoint. Set
 * reverse before calling SetWaypoints, because the flag is read only there.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

//class for work with waypoints
public class TrackPath {
	
	//create revers track
	public bool reverse = false;
	//list waypoints of track
	public List<Waypoint> waypoints = new List<Waypoint>();
	private int _waypointsCount = 0;
	private float _lenghtPath = 0;
	
	public TrackPath(){
	}

	public TrackPath(List<Waypoint> waypointsList){
		SetWaypoints(waypointsList);
	}
	
	//return num waypoints
	public int GetWaypointsCount(){
		return _waypointsCount;
	}
	
	//return lenght of all track
	public float GetLenghtPath(){
		return _lenghtPath;
	}
	
	private int GetNearWaypoint(Vector3 point){
		// A minRange of 0 means "not set yet", so the first waypoint's distance seeds it.
		float minRange = 0; int waypointsCounter = -1; int retWaypoint = 0;
		foreach(Waypoint w in waypoints){
			waypointsCounter ++;
			float curRange = (point - w.GetPosition()).magnitude;
			if(minRange == 0){
				minRange = curRange;
			}
			if(curRange < minRange){
				minRange = curRange;
				retWaypoint = waypointsCounter;
			}
		}
		return retWaypoint;
	}

	public void SetWaypoints(List<Waypoint> waypointsList){
		waypoints.Clear();
		foreach(Waypoint waypoint in waypointsList){
			waypoints.Add(waypoint);
		}
		_waypointsCount = waypoints.Count;
		if(reverse)
			waypoints.Reverse();

		// Starting from waypoint 0, DistanceToEnd includes the closing segment, so this value is
		// the whole lap.
		_lenghtPath = DistanceToEnd(0);
	}
	
	public float DistanceBetweenWaypoints(int firstWaypointNum, int secondWaypointNum){
		Vector3 tempPosition = waypoints[firstWaypointNum].GetPosition();
		int tempNum = firstWaypointNum;
		float distance = 0;
		// Walks forward with wrap-around for at most 200 steps. With five waypoints, going from 3
		// to 1 visits 4, 0 and 1 and adds three segments. It returns 0 if the target isn't
		// reached. When both indices are equal, it covers a full lap.
		for(int i = 0; i< 200; i++){
			tempNum = NextWaypoint(tempNum);
			distance += Vector3.Distance(tempPosition, waypoints[tempNum].GetPosition());
			tempPosition = waypoints[tempNum].GetPosition();
			if (tempNum == secondWaypointNum)
				return distance;
		}
		return 0;
	}
	
	public float DistanceToEnd(int waypointNum){
		Vector3 tempPosition = waypoints[waypointNum].GetPosition();
		float distance = 0;
		for(int i =waypointNum+1; i< waypoints.Count; i++){
			distance += Vector3.Distance(tempPosition, waypoints[i].GetPosition());
			tempPosition = waypoints[i].GetPosition();
		}
		// The closing segment from the last waypoint back to the first is always added. From the
		// last index, the result is just that segment.
		distance += Vector3.Distance(waypoints[0].GetPosition(), waypoints[waypoints.Count-1].GetPosition());
		return distance;
	}
	
	public float DistanceToStart(int waypointNum){
		Vector3 tempPosition = Vector3.zero;
		float distance = 0;
		for(int i = waypointNum; i >= 0; i--){
			// Vector3.zero marks "no previous point", so the walk from waypointNum back to 0 adds
			// segments without wrapping.
			if(tempPosition != Vector3.zero){
				distance += Vector3.Distance(tempPosition, waypoints[i].GetPosition());
			}
			tempPosition = waypoints[i].GetPosition();
		}
		return distance;
	}
	
	public int NextWaypoint(int waypoint){
		waypoint++;
		if(waypoint >= waypoints.Count)
			waypoint = 0;
		return waypoint;
	}
	
	public int PreWaypoint(int waypoint){
		waypoint--;
		if(waypoint < 0)
			waypoint = waypoints.Count-1;
		return waypoint;
	}
	
	public Vector3 WaypointPosition(int num){
		if(num < waypoints.Count)
			return waypoints[num].GetPosition();
		// An index at or past Count gives Vector3.zero instead of throwing.
		return Vector3.zero;
	}
	
	//return the nearest waypoint by palyer current point
	public int GetNearestWaypoint(Vector3 carPos, int curWaypoint){	
		// Walks forward while each waypoint is closer than the best so far and stops at the first
		// one that isn't, so the result is the nearest point just ahead along the path. If the
		// starting waypoint is 1000 or more away, the result stays 0.
		int returnWaypoint = 0;
		int tempWaypoint = curWaypoint;
		float distance = 0; float minDistance = 1000f;
		bool runcycle = true;
		
		while(runcycle){
			distance = Vector3.Distance (waypoints[tempWaypoint].GetPosition(), carPos);
			if(distance < minDistance){
				minDistance = distance;
				returnWaypoint = tempWaypoint;
			}else{
				runcycle = false;
			}
			tempWaypoint = NextWaypoint(tempWaypoint);
		}
		return returnWaypoint;
	}
}
