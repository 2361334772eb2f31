// Stand-in for the Unity player: the Loader scene, the placeholder race track every race scene uses, and the race vehicle prefabs.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		private static void Loader() { }

		private static void Race() { }

		private static void RacePrefabs() { }

	}
}
