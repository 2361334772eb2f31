// Stand-in for the Unity player: the scenes in their build order. Each builder creates what the scene
// file would hold: the objects, names, components, field links and button wiring the scripts look up.
using galveLix;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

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
			Engine.AddAsset("AudioMixer", Build.Blank<AudioMixer>("AudioMixer"));
		}

		/// <summary>The SoundPlayer with a source for each sound the scene's scripts play.</summary>
		private static void Sounds(params string[] ids)
		{
			Transform player = Build.Obj("SoundPlayer", null, typeof(SoundPlayer)).transform;
			foreach (string id in ids) Build.Sound(player, id);
		}

		/// <summary>The ScreenOverlay that covers the scene while it fades in and out.</summary>
		private static void Overlay()
		{
			Build.UI("ScreenOverlay", null, typeof(Image), typeof(branoren.ScreenOverlay));
		}

		/// <summary>A level's Environment with its audio mixer snapshots.</summary>
		private static galveLix.Environment LevelEnvironment()
		{
			var environment = Build.Obj("Environment", null, typeof(galveLix.Environment)).GetComponent<galveLix.Environment>();
			environment.soundAndMusic = Build.Blank<AudioMixerSnapshot>("SoundAndMusic");
			environment.soundOnly = Build.Blank<AudioMixerSnapshot>("SoundOnly");
			environment.musicOnly = Build.Blank<AudioMixerSnapshot>("MusicOnly");
			environment.silence = Build.Blank<AudioMixerSnapshot>("Silence");
			return environment;
		}
	}
}
