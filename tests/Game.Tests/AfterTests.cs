using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using galveLix;
using Xunit;

namespace Game.Tests
{
	/// <summary>After the race, the other scenes, the console, reminders, scores and developer tools.</summary>
	public class AfterTests
	{
		private const string P = "Showroom/GarageMenu/Panel/";
		private const string Coins = P + "TopBar/CoinsButton";
		private const string Tiles = P + "TracksPage/Scroll View/Viewport/Content/";
		private const string Results = "GrandPrix/GameMenu/Panel/";

		/// <summary>The player takes the starter vehicle, steers with the wheel and opens the track list.</summary>
		private const string ToTracks = "wait 1\nclick " + P + "TopBar/SettingsButton\nwait 0.5\nclick " + P + "SettingsPanel/TabButtons/Controls\n"
			+ "click " + P + "SettingsPanel/TabContents/Controls/SteeringWheelToggle\nwait 0.5\nclick " + P + "TopBar/BackButton\nwait 1\n"
			+ "click " + P + "ShowRoomPage/BuyButton\nwait 1\nclick " + P + "ShowRoomPage/RaceButton\nwait 1\n";

		/// <summary>The first track of the list, its two laps driven as RaceTests drives them, up to the result table.</summary>
		private static string FirstTrack()
		{
			object laps = typeof(RaceTests).GetNestedType("Driver", BindingFlags.NonPublic).GetMethod("Race").Invoke(null, new object[] { 2 });
			return "click " + Tiles + "TrackView(Clone)\nwait 4.0\n" + laps + "wait 6\n";
		}

		/// <summary>The host from the Garage with a seeded random (the profit screen offers its x1.5 at random).</summary>
		public static string Seeded(string script)
		{
			UnityEngine.Random.InitState(1);
			return Fresh.RunHost("Garage", script);
		}

		[Fact]
		public void LanderOpensTheTitlePanel()
		{
			string output = Fresh.Host(Fresh.NewDataFolder(), "Lander", "frames 2\ntree LanderMenu\n");
			Assert.Contains("TitlePanel [TitlePanel]", output);
		}

		[Fact]
		public void DailyAlertWipesProgressAndSettingsThenGoesToTheGarage()
		{
			string output = Fresh.Host(Fresh.NewDataFolder(), "Garage",
				"console coins 500\nconsole load Garage\nwait 1\ntext " + Coins + "\nconsole load DailyAlert\nframes 2\ntext DailyAlert\n" +
				"click DailyAlert/DailyAlertMenu/AlertPanel/OkButton\nwait 1\nscene\ntext " + Coins + "\n");
			Assert.Contains("CoinsButton/Text: 500", output);
			Assert.Contains("AlertPanel/Title/Text: Progress reset", output);
			Assert.Contains("DailyAlert:Complete", output);
			Assert.Contains("scene: Garage", output);
			Assert.Contains("CoinsButton/Text: 0", output);
		}

		[Fact]
		public void DailyBonusWhenDueOnceADayThenTheGarage()
		{
			string data = Fresh.NewDataFolder();
			Fresh.Host(data, "DailyBonus", "pause\n");
			// The last bonus was collected two days ago.
			string settings = Path.Combine(data, "SharedObject.json");
			File.WriteAllText(settings, Regex.Replace(File.ReadAllText(settings), "(collectedDataTime\": \")[^\"]*", "${1}" + DateTime.Now.AddDays(-2)));

			string bubble = "DailyBonus/BabbleMenu/Content/Text: ";
			string output = Fresh.Host(data, "DailyBonus",
				"frames 2\nclick DailyBonus/DailyBonusMenu/Navigation/BonusButton\nwait 2\ntext DailyBonus/BabbleMenu\ntree DailyBonus/DailyBonusMenu\n" +
				"click DailyBonus/DailyBonusMenu/Navigation/NextButton\nwait 1\nscene\ntext " + Coins + "\n");
			int amount = int.Parse(output.Split(bubble)[1].Split('\n')[0]);
			Assert.InRange(amount, 30, 70);
			Assert.Contains("Source Coins " + amount + " Reward:DailyBonus", output);
			Assert.DoesNotContain("BonusButton", output.Split("> tree")[1]);
			Assert.Contains("scene: Garage", output);
			Assert.Contains("CoinsButton/Text: " + amount, output);

			output = Fresh.Host(data, "DailyBonus", "frames 2\ntree DailyBonus/DailyBonusMenu\n");
			Assert.DoesNotContain("BonusButton", output);
			Assert.Contains("NextButton", output);
		}

		private class AnHourAway : StringReader
		{
			public AnHourAway(string script) : base(script) { }

			public override string ReadLine()
			{
				string line = base.ReadLine();
				if (line != "resume") return line;
				System.Console.WriteLine("saved at pause: " + branoren.SharedObject.getString("data", null));
				typeof(SettingManager).GetField("_chargeDateTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(SettingManager.instance, DateTime.Now.AddHours(-1));
				return line;
			}
		}

		public static string PauseThenResumeAnHourLater()
		{
			Host.Program.Run("Garage", new AnHourAway("console charge 2\npause\nresume\n"));
			Assert.Empty(UnityEngine.Engine.exceptions);
			System.Console.WriteLine("charge " + SettingManager.data.charge);
			return null;
		}

		[Fact]
		public void PauseSchedulesRemindersAndSavesResumeCancelsThemAndGrantsBattery()
		{
			string data = Fresh.NewDataFolder();
			string output = Fresh.Call(data, typeof(AfterTests), nameof(PauseThenResumeAnHourLater));
			string paused = output.Split("> pause")[1].Split("> resume")[0];
			Assert.Equal(3, paused.Split("Notification: scheduled").Length - 1);
			Assert.Contains("\"charge\":2", output.Split("saved at pause: ")[1].Split('\n')[0]);
			Assert.Contains("Notification: cancelled all (3)", output);
			Assert.Contains("Source Charges 4 Gameplay", output);
			Assert.EndsWith("charge 6\n", output);
		}

		[Fact]
		public void ConsoleCommands()
		{
			// The free starter vehicle is bought first, as the garage's buy button does.
			const string page = P;
			string output = Fresh.Host(Fresh.NewDataFolder(), "Garage",
				"click " + page + "ShowRoomPage/BuyButton\nconsole ?\nconsole coins 500\nconsole beads 7\nconsole level 5\nconsole notify 1\n" +
				"console send_score 1 2 3 4\nconsole bogus\nconsole clear\nconsole load Garage\nwait 1\ntext " + page + "TopBar\n" +
				"click " + page + "ShowRoomPage/RaceButton\ntext " + page + "TracksPage/CupName\nconsole charge 0\nconsole load Garage\nwait 1\n" +
				"text " + page + "ChargePanel/LabelText\nconsole reset\nconsole load Garage\nwait 1\ntext " + Coins + "\n");
			Assert.Contains("Console command list:", output);
			Assert.Contains("Player is not logged in to Facebook", output);
			Assert.Contains("Unknown command: \"bogus\"", output);
			Assert.Contains("--- console cleared ---", output);
			Assert.Contains("CoinsButton/Text: 500", output);
			Assert.Contains("BeadsButton/Text: 7", output);
			Assert.Contains("CupName: Derby Cup", output);
			Assert.Contains("LabelText: Charge the battery to race", output);
			Assert.Contains("PLAYER DATA CLEARED", output);
			Assert.Contains("CoinsButton/Text: 0", output);
		}

		[Fact]
		public void DeveloperToolsOutsideARace()
		{
			string output = Fresh.Host(Fresh.NewDataFolder(), "DailyAlert",
				"run SeasonReporter\nrun AdMobRewardedTest\nclick AdMobRewardedTest/NextButton\nwait 1\nrun BackendStressTest\nwait 0.3\n" +
				"run ShieldActionSimulator\nframes 2\ntree ShieldActionSimulator\n");
			Assert.Contains("01-tutorial\tBugCar[1], Handcart[1]\t2\t2\t1.000\t100", output);
			Assert.Contains("AdMobRewardedTest::adsStartInvoker(): True", output);
			Assert.Contains("RequestService::sendPostScore(): {\"id\":\"57501\"", output);
			Assert.Contains("Body [MeshRenderer, HaloMaterial]", output);
		}

		[Fact]
		public void ResultsTableProfitAndBannerThenTheGarageCreditsTheWinningsOnceAndTheScoreIsPosted()
		{
			string data = Fresh.NewDataFolder();
			System.Environment.SetEnvironmentVariable("FB_ACCOUNT", "1001");
			System.Environment.SetEnvironmentVariable("FB_DATA", Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/Facebook/accounts.json")));
			string output;
			try
			{
				output = Fresh.Call(data, typeof(AfterTests), nameof(Seeded), ToTracks + "click " + Tiles + "FacebookView(Clone)\nwait 1\n" + FirstTrack()
					+ "click " + Results + "ResultTable/Navigation/ShareButton\nclick " + Results + "ResultTable/Navigation/EveryplayButton\ntext " + Results + "NotificationToast\n"
					+ "click " + Results + "ResultTable/Navigation/NextButton\nwait 6\nclick " + Results + "ResultProfit/Navigation/DoubleButton\nwait 5\n"
					+ "text " + Results + "ResultProfit/Table\nclick " + Results + "ResultProfit/Navigation/NextButton\nwait 3\n"
					+ "click " + Results + "ResultBanner/Navigation/RemoveAdsButton\nclick " + Results + "ResultBanner/Navigation/NextButton\nwait 5\nscene\n"
					+ "text " + Coins + "\nconsole send_score 5 2 1 0\n");
			}
			finally
			{
				System.Environment.SetEnvironmentVariable("FB_ACCOUNT", null);
				System.Environment.SetEnvironmentVariable("FB_DATA", null);
			}
			Assert.Matches("sendGetScore\\(\\): \\d of 3 friends have scores", output);
			Assert.Contains("[Etcetera] share \"Blocky Racing\" (Share): I finished in position", output);
			Assert.True(File.Exists(Path.Combine(data, "ShareScreenShot.png")));
			Assert.Contains("NotificationToast/Label: Race recording is not available", output);
			Assert.Contains("Table/Row_1/Content/NameText: Place", output);
			Assert.Contains("Multiply wins by 1.5!", output);
			string doubled = Regex.Match(output, "DescText: x1.5\n.*ValueText: (\\d+)").Groups[1].Value;
			Assert.Contains("[Purchasing] purchase RemoveAds: unpaid", output);
			Assert.Contains("Purchase fails.", output);
			Assert.Contains("scene: Garage", output);
			Assert.Contains("CoinsButton/Text: " + doubled, output);
			Assert.Contains("sendPostScore(): {\"id\":\"1001\",\"progress\":1,", output.Split("END RACE")[1]);
			Assert.Contains("sendPostScore(): {\"id\":\"1001\",\"progress\":5,\"gold\":2,\"silver\":1,\"copper\":0}", output);

			// Credited once: the same after a restart.
			Assert.Contains("CoinsButton/Text: " + doubled, Fresh.Host(data, "Garage", "wait 1\ntext " + Coins + "\n"));
		}
	}
}
