// Stand-in for the Unity player: the Lander, DailyBonus and DailyAlert scenes.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		private static void Lander() { }

		private static void DailyBonus() { }

		private static void DailyAlert() { }

	}
}
