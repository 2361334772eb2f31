// Stand-in for the Unity player: the race's result panels (table, profit, banner).
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public static void ResultPanels(Transform panel) { }

	}
}
