// Stand-in for the Unity player: the Garage scene's panels (banks, battery, settings, share, multiplayer, leaderboard).
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public static void GaragePanels(Transform panel) { }

	}
}
