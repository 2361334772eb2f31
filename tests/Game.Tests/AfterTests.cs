/*
 * End-to-end tests of the scenes after a race, the console, reminders, scores and developer tools,
 * each run as a fresh program start through Fresh. Most tests hand the host a newline-separated
 * command script and assert on what it printed; the script commands click, text, tree, wait and
 * frames act on scene object paths built from the constants below. Some tests prepare the save
 * first, by starting the host once, by editing SharedObject.json, or by running a public static
 * helper such as WonFirstCup through Fresh.Call on the same data folder. The next start then reads
 * that folder, since memory is reloaded each time. Helpers return null so Call returns their
 * printed output, or a string the test compares.
 */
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
		/// <summary>
		/// P is the path prefix the Garage paths here build on; Coins appends the top bar's coin
		/// button to it with a slash, as the commands expect.
		/// </summary>
		private const string P = Scripts.Panel;
		private const string Coins = P + "TopBar/CoinsButton";
		/// <summary>
		/// The race scene's menu panel; the result table, profit and banner screens sit under it,
		/// so Results + "ResultTable/Navigation/NextButton" reaches a button.
		/// </summary>
		private const string Results = "GrandPrix/GameMenu/Panel/";

		/// <summary>The steering wheel chosen, the first track raced up to the result table.</summary>
		private static readonly string ToResults = Scripts.ToTracks + Scripts.FirstTrack() + "wait 6\n";

		[Fact]
		public void LanderOpensTheTitlePanel()
		{
			// frames 2 lets the scene start before tree prints the LanderMenu hierarchy, whose
			// lines read as name [components].
			string output = Fresh.Host(Fresh.NewDataFolder(), "Lander", "frames 2\ntree LanderMenu\n");
			Assert.Contains("TitlePanel [TitlePanel]", output);
		}

		[Fact]
		public void DailyAlertWipesProgressAndSettingsThenGoesToTheGarage()
		{
			// Coins are set and read back before the alert, so the 0 read at the end shows the
			// wipe and not a save that never had coins; Garage is reloaded after the console
			// command so the top bar shows the new amount.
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
			// A first start that only pauses leaves SharedObject.json in the data folder for the
			// next lines to edit.
			Fresh.Host(data, "DailyBonus", "pause\n");
			// The last bonus was collected two days ago.
			string settings = Path.Combine(data, "SharedObject.json");
			// Group 1 keeps the key and its opening quote; the value up to the closing quote
			// becomes a time two days back in DateTime's default format, so the next start finds
			// the bonus due.
			File.WriteAllText(settings, Regex.Replace(File.ReadAllText(settings), "(collectedDataTime\": \")[^\"]*", "${1}" + DateTime.Now.AddDays(-2)));

			string menu = "DailyBonus/DailyBonusMenu/";
			// The second start collects the bonus, prints the amount shown and the menu's tree,
			// then goes on with Next to the Garage and reads the coins.
			string output = Fresh.Host(data, "DailyBonus", "frames 2\nclick " + menu + "Navigation/BonusButton\nwait 2\ntext DailyBonus/BabbleMenu\n"
				+ "tree " + menu + "\nclick " + menu + "Navigation/NextButton\nwait 1\nscene\ntext " + Coins + "\n");
			// The amount is the rest of the BabbleMenu text line, e.g. "BabbleMenu/Content/Text:
			// 45" gives 45; the analytics line and the Garage coins must both equal it.
			int amount = int.Parse(output.Split("BabbleMenu/Content/Text: ")[1].Split('\n')[0]);
			Assert.InRange(amount, 30, 70);
			Assert.Contains("Source Coins " + amount + " Reward:DailyBonus", output);
			// Only the output after the tree command is searched, since the earlier click command
			// itself names BonusButton.
			Assert.DoesNotContain("BonusButton", output.Split("> tree")[1]);
			Assert.Contains("scene: Garage", output);
			Assert.Contains("CoinsButton/Text: " + amount, output);

			// A third start on the same folder, with today's collection now saved, must not offer
			// the bonus again.
			output = Fresh.Host(data, "DailyBonus", "frames 2\ntree " + menu + "\n");
			Assert.DoesNotContain("BonusButton", output);
		}

		/// <summary>
		/// Runs in a fresh start through Fresh.Call and returns null, so Call returns all it
		/// printed. The action runs between pause and resume: it prints the saved data string and
		/// moves SettingManager's private charge time one hour back through reflection, as if the
		/// app had been away that long.
		/// </summary>
		public static string PauseThenResumeAnHourLater()
		{
			Scripts.Run("Garage", "console charge 2\npause", (Action)(() =>
			{
				System.Console.WriteLine("saved at pause: " + branoren.SharedObject.getString("data", null));
				typeof(SettingManager).GetField("_chargeDateTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(SettingManager.instance, DateTime.Now.AddHours(-1));
			}), "resume");
			// Printed last so the test can check the battery with EndsWith.
			System.Console.WriteLine("charge " + SettingManager.data.charge);
			return null;
		}

		[Fact]
		public void PauseSchedulesRemindersAndSavesResumeCancelsThemAndGrantsBattery()
		{
			string output = Fresh.Call(Fresh.NewDataFolder(), typeof(AfterTests), nameof(PauseThenResumeAnHourLater));
			// The output between the echoed pause and resume commands, where the reminders must be
			// scheduled.
			string paused = output.Split("> pause")[1].Split("> resume")[0];
			// Split gives one more piece than there are matches, hence the minus one: 3 reminders
			// make 4 pieces.
			Assert.Equal(3, paused.Split("Notification: scheduled").Length - 1);
			Assert.Contains("\"charge\":2", output.Split("saved at pause: ")[1].Split('\n')[0]);
			Assert.Contains("Notification: cancelled all (3)", output);
			// The hour away grants 4 units; with the 2 set before pausing the final charge is 2 +
			// 4 = 6.
			Assert.Contains("Source Charges 4 Gameplay", output);
			Assert.EndsWith("charge 6\n", output);
		}

		[Fact]
		public void ConsoleCommands()
		{
			// The free starter vehicle is bought first; "ads" runs in a race scene (below), after the Loader's ad requests.
			string output = Fresh.Host(Fresh.NewDataFolder(), "Garage",
				"click " + P + "ShowRoomPage/BuyButton\nconsole ?\nconsole coins 500\nconsole beads 7\nconsole level 5\nconsole notify 1\n" +
				"console send_score 1 2 3 4\nconsole bogus\nconsole clear\nconsole load Garage\nwait 1\ntext " + P + "TopBar\n" +
				"click " + P + "ShowRoomPage/RaceButton\ntext " + P + "TracksPage/CupName\nconsole charge 0\nconsole load Garage\nwait 1\n" +
				"text " + P + "ChargePanel/LabelText\nconsole reset\nconsole load Garage\nwait 1\ntext " + Coins + "\n");
			// The expected lines follow the commands in order: the score send without a Facebook
			// account, the unknown command, clear, the coin and bead amounts after reloading
			// Garage, the cup shown at level 5, the label after charge 0, and reset bringing coins
			// back to 0.
			foreach (string shown in new[] { "Console command list:", "Player is not logged in to Facebook", "Unknown command: \"bogus\"", "--- console cleared ---",
				"CoinsButton/Text: 500", "BeadsButton/Text: 7", "CupName: Derby Cup", "LabelText: Charge the battery to race", "PLAYER DATA CLEARED", "CoinsButton/Text: 0" })
				Assert.Contains(shown, output);
		}

		[Fact]
		public void DeveloperToolsOutsideARace()
		{
			// The tools run one after another in DailyAlert; those with no assertion below must
			// still finish without an engine exception, which Fresh.RunHost asserts for every host
			// run.
			string output = Fresh.Host(Fresh.NewDataFolder(), "DailyAlert",
				"run SeasonReporter\nrun AdMobRewardedTest\nclick AdMobRewardedTest/NextButton\nwait 1\nrun BackendStressTest\nwait 0.3\n" +
				"run ShieldActionSimulator\nframes 2\n");
			Assert.Contains("01-tutorial\tBugCar[1], Handcart[1]\t2\t2\t1.000\t100", output);
			Assert.Contains("AdMobRewardedTest::adsStartInvoker(): True", output);
			Assert.Contains("RequestService::sendPostScore(): {\"id\":\"57501\"", output);
		}

		[Fact]
		public void DeveloperToolsWithTheRaceScenesAndTheConsoleAds()
		{
			// scene right after CalculateLengthTask checks that the Garage is still loaded; the
			// console ads commands come after a race has started from the first track tile, and
			// TestVehicles is given 23 seconds.
			string output = Fresh.Host(Fresh.NewDataFolder(), "Garage", "click " + P + "ShowRoomPage/BuyButton\nrun CalculateLengthTask\nscene\n"
				+ "run CalculateActionProbability\nrun VehicleReporter\nclick " + P + "ShowRoomPage/RaceButton\nwait 1\nclick " + Scripts.Tiles + "TrackView(Clone)\nwait 4\n"
				+ "console ads r\nconsole ads i\nrun TestVehicles\nwait 23\n");
			// The first cup's four tracks, each with a whole number after a tab.
			Assert.Matches("1st_Cup:\n01-tutorial\t\\d+\n02-summer_days\t\\d+\n03-country_road\t\\d+\n04-sunny_hills\t\\d+\n", output);
			Assert.Contains("scene: Garage", output);
			Assert.Contains("Action Boosters Probabilities:\n", output);
			Assert.Matches("\nFormulaOne\t[\\d.]+\t\\d+\t0\t1200\t", output);
			Assert.Contains("[Ads] showing RewardBasedVideoAd", output);
			Assert.Contains("[Ads] showing InterstitialAd", output);
			Assert.Matches("restore\\(\\): FormulaOne : \\d+/\\d+, restoreCount = 5", output);
		}

		[Fact]
		public void ResultsTableProfitAndBannerThenTheGarageCreditsTheWinningsOnceAndTheScoreIsPosted()
		{
			string data = Fresh.NewDataFolder();
			// FB_ACCOUNT and FB_DATA log the Facebook stub in as account 1001 from the accounts
			// file five folders above the test binaries; finally clears both so later starts run
			// logged out, as ConsoleCommands expects.
			System.Environment.SetEnvironmentVariable("FB_ACCOUNT", "1001");
			System.Environment.SetEnvironmentVariable("FB_DATA", Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/Facebook/accounts.json")));
			string output;
			try
			{
				// The profit screen offers its x1.5 at random: Fresh seeds the random numbers.
				output = Fresh.Host(data, "Garage", Scripts.ToTracks + "click " + Scripts.Tiles + "FacebookView(Clone)\nwait 1\n" + Scripts.FirstTrack() + "wait 6\n"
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
			Assert.Contains("(Share): I finished in position", output);
			Assert.True(File.Exists(Path.Combine(data, "ShareScreenShot.png")));
			Assert.Contains("NotificationToast/Label: Race recording is not available", output);
			Assert.Contains("Table/Row_1/Content/NameText: Place", output);
			Assert.Contains("Multiply wins by 1.5!", output);
			// The ValueText on the line after the x1.5 description ('.' stops at a line end), e.g.
			// "DescText: x1.5" then "ValueText: 150" gives 150; the Garage must show exactly that
			// many coins.
			string doubled = Regex.Match(output, "DescText: x1.5\n.*ValueText: (\\d+)").Groups[1].Value;
			Assert.Contains("[Purchasing] purchase RemoveAds: unpaid", output);
			Assert.Contains("Purchase fails.", output);
			Assert.Contains("scene: Garage", output);
			Assert.Contains("CoinsButton/Text: " + doubled, output);
			// The post with progress 1 must follow the race start; the next line checks the post
			// carrying the numbers given to send_score 5 2 1 0.
			Assert.Contains("sendPostScore(): {\"id\":\"1001\",\"progress\":1,", output.Split("START RACE!")[1]);
			Assert.Contains("sendPostScore(): {\"id\":\"1001\",\"progress\":5,\"gold\":2,\"silver\":1,\"copper\":0}", output);

			// Credited once: the same after a restart.
			Assert.Contains("CoinsButton/Text: " + doubled, Fresh.Host(data, "Garage", "wait 1\ntext " + Coins + "\n"));
		}

		[Fact]
		public void TheProfitScreenAsksForAReviewFarInTheCampaignAndReplaysTheTrack()
		{
			// console level 11 is sent while the profit screen is showing, so its Next asks for a
			// review; Retire then replays the same track.
			string output = Fresh.Host(Fresh.NewDataFolder(), "Garage", ToResults + "click " + Results + "ResultTable/Navigation/NextButton\nwait 6\n"
				+ "console level 11\nclick " + Results + "ResultProfit/Navigation/NextButton\nclick " + Results + "ResultProfit/Navigation/RetireButton\nwait 1\nscene\nwait 4\n");
			Assert.Contains("progress = 12", output);
			Assert.Contains("[Etcetera] ask for review: Rate the game", output);
			// Only the output after the Retire click is searched, since the first race also
			// printed START RACE.
			string replay = output.Split("RetireButton")[1];
			Assert.Contains("scene: 01-tutorial", replay);
			Assert.Contains("START RACE!", replay);
		}

		/// <summary>The first cup won on its last track with its award not yet received, as RaceManager leaves it.</summary>
		public static string WonFirstCup()
		{
			// The starter is bought and level 3 set in the Garage; then the first cup's fourth
			// track (index 3) is marked finished first and the cup won, and every change is saved
			// so the next start reads them.
			Fresh.RunHost("Garage", "click " + P + "ShowRoomPage/BuyButton\nconsole level 3\n");
			Cup cup = CompaingControl.Instance.GetCupByNum(0, 0);
			cup.tracks[3].finishPosition = 1;
			GameSaver.SaveTrack(cup.tracks[3]);
			cup.isWin = true;
			GameSaver.SaveSeason(cup);
			GameSaver.SaveGame();
			return null;
		}

		/// <summary>The campaign moved on past the first cup's last track: the current track after it.</summary>
		public static string PastTheLastTrack()
		{
			// From the first cup's last track, index 3, UnlockNextTrack moves the current track
			// on; the test expects the next cup's first track, unlocked.
			CompaingControl.Instance.SetCurentTrack(3);
			CompaingControl.Instance.UnlockNextTrack();
			Track track = CompaingControl.Instance.GetCurTrack();
			return track.name + " locked " + track.isLocked;
		}

		[Fact]
		public void AfterARaceOfAWonCupTheSeasonRewardIsReceivedAndTheNextCupOpens()
		{
			string data = Fresh.NewDataFolder();
			// WonFirstCup saves into data, so the host started next on the same folder begins with
			// the cup won and its award not yet received.
			Fresh.Call(data, typeof(AfterTests), nameof(WonFirstCup));
			string menu = "DailyBonus/DailyBonusMenu/";
			string output = Fresh.Host(data, "Garage", ToResults + "click " + Results + "ResultTable/Navigation/NextButton\nwait 6\n"
				+ "click " + Results + "ResultProfit/Navigation/NextButton\nwait 3\nclick " + Results + "ResultBanner/Navigation/NextButton\nwait 5\nscene\n"
				+ "text " + menu + "SeasonRewardPanel\nclick " + menu + "SeasonRewardPanel/Content/OkButton\nclick " + menu + "Navigation/RewardButton\nwait 1\n"
				+ "text DailyBonus/BabbleMenu\nclick " + menu + "Navigation/NextButton\nwait 1\nscene\ntext " + Coins + "\n"
				+ "click " + P + "ShowRoomPage/RaceButton\ntext " + P + "TracksPage/CupName\n");
			Assert.Contains("scene: DailyBonus", output);
			Assert.Contains("SeasonRewardPanel/Content/Text: You won the Beginners Cup!", output);
			Assert.Contains("Source Coins 500 Reward:Season", output);
			Assert.Contains("BabbleMenu/Content/Text: 500", output);
			Assert.Contains("scene: Garage", output);
			// 5\d\d allows 500 to 599: the season reward of 500 with the race winnings on top.
			Assert.Matches("CoinsButton/Text: 5\\d\\d", output);
			Assert.Contains("CupName: Derby Cup", output);

			// Runs in a new data folder, not the one with the won cup.
			Assert.Equal("05-derby_ring locked False", Fresh.Call(Fresh.NewDataFolder(), typeof(AfterTests), nameof(PastTheLastTrack)));
		}
	}
}
