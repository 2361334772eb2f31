// Stand-in for the Unity player: the scenes in their build order. Each builder creates what the scene
// file would hold: the objects, names, components, field links and button wiring the scripts look up.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public static void Register()
		{
			Engine.AddScene("Lander", Lander);
			Engine.AddScene("Garage", Garage);
			Engine.AddScene("Loader", Loader);
			Engine.AddScene("DailyBonus", DailyBonus);
			Engine.AddScene("DailyAlert", DailyAlert);
			foreach (Compaing compaing in DataManager.GetCompaings())
				foreach (Cup cup in compaing.cups)
					foreach (Track track in cup.tracks)
						Engine.AddScene(track.scene_name, Race);
			GaragePrefabs();
			RacePrefabs();
			FeaturePrefabs();
			Engine.AddAsset("AudioMixer", Build.Blank<UnityEngine.Audio.AudioMixer>("AudioMixer"));
		}
	}
}
