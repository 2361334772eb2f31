// Stand-in for the Unity player: the scenes in their build order. Each builder creates what the scene
// file would hold: the objects, names, components, field links and button wiring the scripts look up.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public static void Register()
		{
			Engine.AddScene("Garage", Garage);
		}

		private static void Garage()
		{
		}
	}
}
