// Stand-in for the Unity player: the race's pause menu, pads, weapon boxes, obstacles, and the booster and device prefabs.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public static void PauseMenu(Transform panel) { }

		public static void TrackFeatures(Transform level) { }

		private static void FeaturePrefabs() { }

	}
}
