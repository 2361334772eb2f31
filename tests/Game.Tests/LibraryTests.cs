using System.Collections.Generic;
using branoren;
using galveLix;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The rules of the game's own library that the jobs rest on.</summary>
	public class LibraryTests
	{
		public static string Pool()
		{
			Engine.AddPrefab("BoosterActions/RepairAction", () => new GameObject("RepairAction"));
			ObjectPool.poolInstanceFromResourses("BoosterActions/RepairAction", 1);
			GameObject first = ObjectPool.getInstance("RepairAction", false);
			GameObject second = ObjectPool.getInstance("RepairAction", true);
			ObjectPool.poolInstance(first);
			GameObject again = ObjectPool.getInstance("RepairAction", false);
			return string.Join("|", first.name, first.activeSelf, second != first, second.activeSelf, again == first);
		}

		[Fact]
		public void PoolHandsOutAndTakesBackInstancesByPrefabName()
		{
			Assert.Equal("RepairAction|False|True|True|True", Fresh.Call(Fresh.NewDataFolder(), typeof(LibraryTests), nameof(Pool)));
		}

		public static string Overlay()
		{
			var overlay = new GameObject("ScreenOverlay").AddComponent<ScreenOverlay>();
			var events = new List<string>();
			overlay.addEventListener("complete", e => events.Add(e.type + "@" + Time.unscaledTime.ToString("0.0")));
			Time.timeScale = 0f;
			overlay.fadeOut(0.5f);
			Engine.Frames(10);
			events.Add("half");
			Engine.Frames(20);
			return string.Join("|", events);
		}

		[Fact]
		public void OverlayDispatchesCompleteAfterItsFadeWithTimeStopped()
		{
			Assert.Equal("half|complete@0.5", Fresh.Call(Fresh.NewDataFolder(), typeof(LibraryTests), nameof(Overlay)));
		}

		/// <summary>A path of waypoints 10 m apart; next[i] are the waypoints after waypoint i. The waypoints wake (each learns the ones before it) and the path starts.</summary>
		private static GraphPath Graph(params int[][] next)
		{
			var root = new GameObject("Path");
			root.SetActive(false);
			var points = new List<Waypoint>();
			for (int i = 0; i < next.Length; i++)
			{
				var point = new GameObject("Waypoint_" + i);
				point.transform.SetParent(root.transform, false);
				point.transform.localPosition = new Vector3(10f * i, 0f, 20f);
				points.Add(point.AddComponent<Waypoint>());
			}
			for (int i = 0; i < next.Length; i++)
				foreach (int n in next[i]) points[i].NextWaypoints.Add(points[n]);
			var graph = root.AddComponent<GraphPath>();
			root.SetActive(true);
			Engine.Frame();
			return graph;
		}

		private static string Round(Vector3 v) { return Mathf.RoundToInt(v.x) + " " + Mathf.RoundToInt(v.y) + " " + Mathf.RoundToInt(v.z); }

		public static string Paths()
		{
			Vector3 up = Vector3.up, forward = Vector3.forward, right = Vector3.right;
			up.RotateX(Mathf.PI / 2f);
			forward.RotateY(Mathf.PI / 2f);
			right.RotateZ(Mathf.PI / 2f);
			// A plain loop is one segment: the lap from a waypoint is one lap, from the start.
			GraphPath loop = Graph(new[] { 1 }, new[] { 2 }, new[] { 3 }, new[] { 4 }, new[] { 0 });
			List<Waypoint> lap = loop.GetLapPath(loop.GetWaypoints()[2]);
			var track = new TrackPath(lap);
			// The start forks in two, which meet again before the start.
			GraphPath fork = Graph(new[] { 1, 2 }, new[] { 3 }, new[] { 3 }, new[] { 0 });
			return string.Join("|", Round(up), Round(forward), Round(right), string.Join(",", lap.ConvertAll(w => w.name.Substring(9))),
				track.DistanceToStart(1), track.DistanceToStart(3), fork.segments.Count);
		}

		[Fact]
		public void VectorsRotateAndLapPathsFollowTheWaypoints()
		{
			Assert.Equal("0 0 1|1 0 0|0 1 0|0,1,2,3,4|10|30|3", Fresh.Call(Fresh.NewDataFolder(), typeof(LibraryTests), nameof(Paths)));
		}
	}
}
