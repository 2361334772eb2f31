using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using galveLix;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The track list, the Loader and the race on the placeholder track, driven through the host.</summary>
	public class RaceTests
	{
		private const string P = Scripts.Panel;
		private const string Tiles = Scripts.Tiles;
		private const string Hud = "GrandPrix/Level/RaceView/";

		/// <summary>Prints the player's heading and the shown controls.</summary>
		private static void Yaw()
		{
			Car car = UnityEngine.Object.FindObjectOfType<LevelRace>().playerCar;
			System.Console.WriteLine("yaw " + Mathf.RoundToInt(car.transform.eulerAngles.y) + ", shown:");
			foreach (Transform scheme in Host.Program.Find("ControlController").transform)
				if (scheme.gameObject.activeSelf) System.Console.WriteLine("  " + scheme.name);
		}

		/// <summary>Hides the controls as the finish does and prints the widgets of the player's scheme still shown.</summary>
		private static void Hide()
		{
			Transform controls = Host.Program.Find("ControlController").transform;
			controls.GetComponent<ControlController>().ShowControls(false);
			var shown = new List<string>();
			foreach (Transform scheme in controls)
				if (scheme.gameObject.activeSelf)
					foreach (Transform widget in scheme) if (widget.gameObject.activeSelf) shown.Add(widget.name);
			System.Console.WriteLine("still shown: [" + string.Join(" ", shown) + "]");
		}

		public static string TrackList()
		{
			return Scripts.Run("Garage", Scripts.ToTracks, "tree " + Tiles + "\ntext " + P + "TracksPage/CupName\nclick " + P + "TracksPage/NextButton\nwait 0.5\n"
				+ "text " + P + "TracksPage/CupName\nclick " + P + "TracksPage/PrevButton\nwait 0.5\nclick " + Tiles + "TrackView(Clone)\nwait 0.5\n"
				+ "scene\ntext Loader\nwait 3\nscene\nquit");
		}

		[Fact]
		public void TheTrackListShowsCupsLocksAndMedalsAndATrackIsReachedThroughTheLoader()
		{
			string data = Fresh.NewDataFolder();
			string first = Fresh.Call(data, typeof(RaceTests), nameof(TrackList));
			Assert.Contains("01-tutorial]\n    Medal [Image medal_empty]", first);
			Assert.Contains("02-summer_days]\n    TrackName [Text]\n    Lock [Image]", first);
			Assert.Contains("CupName: Derby Cup", first);
			Assert.Contains("ShareData.loadedTrack = 01-tutorial", first);
			Assert.Contains("scene: Loader", first);
			Assert.Matches("Loader/Tip: [^\n]+", first);
			Assert.Contains("requestInterstitial", first);
			Assert.Contains("requestRewardedVideo", first);
			Assert.Contains("scene: 01-tutorial", first);

			// Two tracks won: their tiles wear gold, the next one opens.
			Fresh.Host(data, "Garage", "wait 1\nconsole level 2\nquit");
			string later = Fresh.Call(data, typeof(RaceTests), nameof(TrackList));
			Assert.Contains("02-summer_days]\n    Medal [Image medal_1]", later);
			Assert.Contains("03-country_road]\n    Medal [Image medal_empty]", later);
			Assert.Contains("04-sunny_hills]\n    TrackName [Text]\n    Lock [Image]", later);
		}

		/// <summary>The race as a player who took the starter vehicle and picked the first track starts it.</summary>
		public static string Steer()
		{
			GameSaver.GameSave.car = "FormulaOne";
			CarManager.Instance.AddPlayerCar(CarManager.Instance.FindCarSlotByCarName("FormulaOne"));
			ShareData.curSeason = CompaingControl.Instance.GetCupByNum(0, 0);
			ShareData.loadedTrack = ShareData.curSeason.tracks[0];
			SettingManager.instance.init();
			var runs = new[] { new[] { "Touch", "Android", "drag 240 250 240 250" }, new[] { "Joystick", "IPhonePlayer", "drag 120 130 120 130" },
				new[] { "SteeringWheel", "Android", Wheel(270) }, new[] { "SteeringWheel", "LinuxPlayer", "key a 10" } };
			try
			{
				foreach (string[] run in runs)
				{
					SettingManager.data.control = (SettingData.ControlType)Enum.Parse(typeof(SettingData.ControlType), run[0]);
					System.Environment.SetEnvironmentVariable("UNITY_PLATFORM", run[1]);
					System.Console.WriteLine("== " + run[0] + " on " + run[1]);
					Scripts.Run(ShareData.loadedTrack.scene_name, "wait 3.2\n" + run[2], (Action)Yaw, (Action)Hide, "quit");
				}
			}
			finally { System.Environment.SetEnvironmentVariable("UNITY_PLATFORM", null); }
			return null;
		}

		[Fact]
		public void TheChosenSchemeSteersThePlayersCarAndTheKeyboardOffMobile()
		{
			string output = Fresh.Call(Fresh.NewDataFolder(), typeof(RaceTests), nameof(Steer));
			string[] runs = output.Split("== ");
			Assert.Equal(5, runs.Length);
			foreach (string run in new[] { runs[1], runs[2], runs[3], runs[4] })
			{
				int yaw = int.Parse(System.Text.RegularExpressions.Regex.Match(run, "yaw (\\d+)").Groups[1].Value);
				Assert.InRange(yaw, 300, 350);
			}
			Assert.Contains("shown:\n  Touch\n", runs[1]);
			Assert.Contains("shown:\n  Joystick\n", runs[2]);
			Assert.Contains("shown:\n  SteeringWheel\n", runs[3]);
			Assert.Contains("shown:\n  Touch\n", runs[4]);
			// On the first track the action button is hidden: the finish hides the rest.
			foreach (string run in new[] { runs[1], runs[2], runs[3] })
				Assert.Contains("still shown: []", run);
		}

		// ---- driving ---------------------------------------------------------------------------------

		/// <summary>
		/// A drag held on the steering wheel (centre 200,200) that sets the car's heading, in degrees from +z
		/// toward +x: the wheel turns with the camera, which looks along 45 degrees.
		/// </summary>
		private static string Wheel(double heading)
		{
			double a = (heading - 45) * Math.PI / 180;
			long x = (long)Math.Round(200 + 100 * Math.Sin(a), MidpointRounding.ToEven), y = (long)Math.Round(200 + 100 * Math.Cos(a), MidpointRounding.ToEven);
			return "drag " + x + " " + y + " " + x + " " + y + "\n";
		}

		internal class Driver
		{
			public readonly StringBuilder script = new StringBuilder();
			private double _heading;

			/// <summary>Six drags to a new heading, aimed 8 degrees past it (the car stops short when let go).</summary>
			public void Turn(double heading)
			{
				double delta = ((heading - _heading + 540) % 360) - 180;
				_heading = (heading + 360) % 360;
				double aim = ((heading + (delta > 0 ? 8 : -8)) % 360 + 360) % 360;
				for (int i = 0; i < 6; i++) script.Append(Wheel(aim));
			}

			public void Hold(double seconds)
			{
				for (; seconds > 1e-6; seconds -= 0.5) script.Append("wait " + Math.Min(0.5, seconds).ToString("0.00", CultureInfo.InvariantCulture) + "\n");
			}

			public void Add(string line) { script.Append(line + "\n"); }

			/// <summary>
			/// As the lights go green, turn round on the grid and drive the wrong way; then out east and round a
			/// rectangle clear of the road (and the rocket launcher) for each lap: a closed route, so a lap
			/// ends where it began.
			/// </summary>
			public static string Race(int laps)
			{
				var d = new Driver();
				d.Add("wait 2.1");
				for (int i = 0; i < 8; i++) d.script.Append(Wheel(195));
				d._heading = 180;
				d.Hold(1.6);
				d.Add("text GrandPrix/GameMenu/Panel/NotificationToast");
				d.Turn(90); d.Hold(1.8); d.Turn(0); d.Hold(6.2);
				for (int lap = 0; lap < laps; lap++)
				{
					if (lap > 0) { d.Turn(0); d.Hold(7.5); d.Add("text " + Hud + "MiniMap\ntext " + Hud + "RaceInfo"); }
					d.Turn(270); d.Hold(3.6); d.Turn(180); d.Hold(7.5); d.Turn(90); d.Hold(3.6);
				}
				d.Turn(0); d.Hold(5);
				return d.script.ToString();
			}
		}

		[Fact]
		public void ARaceRunsToItsEndAndTheResultIsSaved()
		{
			string data = Fresh.NewDataFolder();
			string output = Fresh.Host(data, "Garage", Scripts.ToTracks + Scripts.FirstTrack()
				+ "text " + Hud + "Panel/FinishMsg\nwait 4\ntext " + Hud + "Panel/Results\ntree GrandPrix/GameMenu/Panel/ResultTable\nquit");

			// Three racers: any place is on the podium, so the next track opens (AI weapons may reorder the field).
			Assert.Contains("START RACE!", output);
			Assert.Contains("NotificationToast/Label: Wrong way!", output);
			Assert.Contains("MiniMap/Laps: 2/2", output);
			Assert.Matches("RaceInfo/Position: [1-3]/3", output);
			int place = int.Parse(System.Text.RegularExpressions.Regex.Match(output, "END RACE: ([1-3])").Groups[1].Value);
			Assert.Contains("FinishMsg/Text: You finished", output);
			Assert.Contains("FinishMsg/Unlocked: New track unlocked!", output);
			Assert.Contains("Row_" + (place - 1) + "/Content/Name: Player", output);
			Assert.Contains("ResultTable [ResultTable]", output);

			var save = JsonUtility.FromJson<Save>(File.ReadAllText(Path.Combine(data, "data")));
			TrackSaver track = save.tracks.Find(t => t.name == "01-tutorial");
			Assert.Equal(place, track.finishPosition);
			Assert.True(track.bestLapTime > 20f && track.raceTime > 2 * track.bestLapTime - 1f, track.bestLapTime + " " + track.raceTime);
			Assert.Equal(1, save.progressTrack);
			var shared = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path.Combine(data, "SharedObject.json")));
			Assert.Equal(9, JsonUtility.FromJson<SettingData>(shared["data"]).charge);
		}
	}
}
