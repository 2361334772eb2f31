// Stand-in for the Unity player: the Garage scene, as its scene file holds it, and the garage vehicle prefabs.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		private static void Garage() { }

		private static void GaragePrefabs() { }

	}
}
