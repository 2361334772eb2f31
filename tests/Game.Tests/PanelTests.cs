/*
 * Exercises the garage's panels by running host scripts against the Garage scene, then checking
 * the printed text, the saved settings and the sound snapshot. Static helpers are started through
 * Fresh.Call when a test needs code around the script: a static flag set before it, an Action run
 * mid-script, or a print after the host quits. Environment variables and the culture that a test
 * changes are set before the run and put back in a finally block.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using galveLix;
using UnityEngine;
using Xunit;
using Environment = System.Environment;

namespace Game.Tests
{
	/// <summary>The garage panels' jobs (banks, battery, settings, Facebook, achievements, share, multiplayer) through the host.</summary>
	public class PanelTests
	{
		private const string P = Scripts.Panel;
		/// <summary>
		/// Tab ends at the settings tab contents, so each tab's controls are named relative to it.
		/// </summary>
		private const string Tab = P + "SettingsPanel/TabContents/";

		[Fact]
		public void BeadsPurchaseAnswersUnpaidAndCoinsAreBoughtForBeadsThroughTheConfirmation()
		{
			// BeadPack_2 is priced at $0.99 and fails when the purchase is left unpaid. CoinPack_1
			// with no beads retitles the bar Not enough beads until OK returns it to Bank. With 30
			// beads, CoinPack_2 asks for confirmation and pays out 1,200 coins; the bar ends at 20
			// beads, so the pack costs 30 - 20 = 10 beads.
			string output = Scripts.Garage(Fresh.NewDataFolder(), "click " + P + "TopBar/BeadsButton\ntext " + P + "BeadsBankPanel/Items\nclick " + P + "BeadsBankPanel/Items/BeadPack_2\n"
				+ "wait 1\nclick " + P + "TopBar/CoinsButton\nclick " + P + "CoinsBankPanel/Items/CoinPack_1\ntext " + P + "TopBar/CarName\n"
				+ "click " + P + "CoinsBankInsufficientFundsPanel/Content/OkButton\ntext " + P + "TopBar/CarName\nconsole beads 30\nwait 1\n"
				+ "click " + P + "TopBar/CoinsButton\nclick " + P + "CoinsBankPanel/Items/CoinPack_2\ntext " + P + "CoinsBankConfirmationPanel/Content\n"
				+ "click " + P + "CoinsBankConfirmationPanel/Content/OkButton\ntext " + P + "CoinsBankGratitudePanel/Content/PurchaseText\nwait 5\ntext " + P + "TopBar");
			Assert.Contains("BeadsBankPanel/Items/BeadPack_2/Label/Label: $0.99", output);
			Assert.Contains("[Purchasing] purchase BeadPack_2: unpaid", output);
			Assert.Contains("Purchase fails.", output);
			Assert.Contains("CarName: Not enough beads", output);
			Assert.Contains("CarName: Bank\n", output);
			Assert.Contains("PurchaseText: Buy 1,200 coins?", output);
			// Thousands separators are part of the expected text on the confirmation, the
			// gratitude panel and the top bar.
			Assert.Contains("PurchaseText: You got 1,200 coins\nCoins: 1,200", output);
			Assert.Contains("BeadsButton/Text: 20", output);
			Assert.Contains("CoinsButton/Text: 1,200", output);
		}

		/// <summary>Returns null: the host's output. The store stand-in is switched to paid, as only a test may.</summary>
		public static string PaidBeads()
		{
			// The flag is static and set before Run. The one bead purchase the script makes is
			// therefore paid, and the reopened bank shows its warning.
			UnityEngine.Purchasing.PurchasingManager.testPaid = true;
			return Scripts.Run("Garage", "frames 5\nclick " + P + "TopBar/BeadsButton\nclick " + P + "BeadsBankPanel/Items/BeadPack_2\ntext "
				+ P + "BeadsBankGratitudePanel/Content/PurchaseText\nwait 1\nclick " + P + "TopBar/BeadsButton\ntext " + P + "BeadsBankPanel/WarningText\nquit");
		}

		[Fact]
		public void APaidBeadsPurchaseEndsOnTheGratitudePanelAndClosesTheBankToMoreTests()
		{
			string output = Fresh.Call(Fresh.NewDataFolder(), typeof(PanelTests), nameof(PaidBeads));
			Assert.Contains("PurchaseText: You got 25 beads\nBeads: 25", output);
			Assert.Contains("WarningText: During Beta you cannot make more than one test in-app", output);
		}

		/// <summary>Returns null: the host's output, then the sound snapshot. The ad is shown elsewhere while the ads button's delay runs.</summary>
		public static string AdGoneDuringTheDelay()
		{
			// The Action calls showRewarded right after the ads button is clicked, before the
			// one-second wait ends, so the ad is used up while the button's delay is still
			// running.
			Scripts.Run("Garage", "run AdMobRewardedTest\nclick " + P + "TopBar/CoinsButton\nclick " + P + "CoinsBankPanel/Content/AdsButton",
				(Action)(() => AdMobDecorator.instance.showRewarded()), "wait 1\nquit");
			// The snapshot is read after Run returns, so it shows the mixer state the scene left
			// behind.
			System.Console.WriteLine("snapshot " + UnityEngine.Audio.AudioMixerSnapshot.current.name);
			return null;
		}

		[Fact]
		public void ARewardedAdGivesFreeCoinsOnceTheAdIsRequested()
		{
			// The bank's text offers 30 coins for a video, and one second after the ads button the
			// gratitude panel confirms the 30 coins.
			string output = Scripts.Garage(Fresh.NewDataFolder(), "run AdMobRewardedTest\nclick " + P + "TopBar/CoinsButton\ntext " + P + "CoinsBankPanel/Content/Text\n"
				+ "click " + P + "CoinsBankPanel/Content/AdsButton\nwait 1\ntext " + P + "CoinsBankGratitudePanel/Content/PurchaseText");
			Assert.Contains("Watch a video and get 30 coins", output);
			Assert.Contains("Get Free Coins!", output);
			Assert.Contains("You got 30 coins\nCoins: 30", output);

			// The ad gone by the time the button's delay ends: the sound comes back.
			Assert.EndsWith("snapshot SoundAndMusic\n", Fresh.Call(Fresh.NewDataFolder(), typeof(PanelTests), nameof(AdGoneDuringTheDelay)));
		}

		/// <summary>Returns null: the host's output, then the sound snapshot at the end.</summary>
		public static string Charge(string script)
		{
			// The snapshot is printed by an Action placed before quit, so it reads the mixer while
			// the scene is still running.
			Scripts.Run("Garage", "wait 1\n" + script, (Action)(() => System.Console.WriteLine("snapshot " + UnityEngine.Audio.AudioMixerSnapshot.current.name)), "quit");
			return null;
		}

		[Fact]
		public void TheChargePanelShowsTheBatteryAndChargesItForAnAdOrForBeads()
		{
			// At the end the ad is used up: the free charge, tapped again, gives the sound back.
			string output = Fresh.Call(Fresh.NewDataFolder(), typeof(PanelTests), nameof(Charge), "console charge 0\nrun AdMobRewardedTest\nwait 5\nclick " + P + "ShowRoomPage/RaceButton\nclick " + P + "ShowRoomPage/ChargeButton\n"
				+ "wait 1.1\ntext " + P + "ChargePanel\ntext " + P + "TopBar/CarName\nclick " + P + "ChargePanel/ChargeFullButton\ntext " + P + "TopBar/CarName\n"
				+ "console beads 20\nclick " + P + "TopBar/BackButton\nwait 1\nclick " + P + "ShowRoomPage/ChargeButton\nclick " + P + "ChargePanel/ChargePointButton\n"
				+ "wait 1\ntext " + P + "TopBar/CarName\nclick " + P + "ChargePanel/ChargeFullButton\ntext " + P + "TopBar/CarName\nclick " + P + "ChargePanel/ChargePointButton\nwait 1");
			// With the battery at 0, Race is inactive and the bar reads Battery 0/10. A full
			// charge without beads leads to the bank. With 20 beads, the ad charge gives 1/10 and
			// the full charge then gives 10/10.
			Assert.Contains("not active: " + P + "ShowRoomPage/RaceButton", output);
			Assert.Contains("LabelText: Charge the battery to race", output);
			// The countdown may read 15 or 14 minutes, depending on whether it has already ticked
			// below 15:00 when read.
			Assert.Matches("DelayText: Next charge in <color=#fff798>1[45]:[0-5][0-9]</color>", output);
			Assert.Contains("CarName: Battery 0/10", output);
			Assert.Contains("CarName: Bank", output);
			Assert.Contains("Get One Free Charge!", output);
			Assert.Contains("CarName: Battery 1/10", output);
			Assert.Contains("CarName: Battery 10/10", output);
			Assert.Contains("snapshot SoundAndMusic", output);
		}

		/// <summary>An empty battery saved 31 minutes ago, by the game, on a device set to US English.</summary>
		public static string SeedCharge()
		{
			// The culture is set before init and flush, so the time is saved as it would be under
			// US English.
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			SettingManager.instance.init();
			SettingManager.data.charge = 0;
			// The charge time is a private instance field, so reflection sets it to 31 minutes ago
			// before flush saves it together with the empty charge.
			typeof(SettingManager).GetField("_chargeDateTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(SettingManager.instance, DateTime.Now.AddMinutes(-31));
			SettingManager.instance.flush();
			return "seeded";
		}

		[Fact]
		public void TheBatteryGainsAUnitForEach15MinutesSinceTheSavedChargeTime()
		{
			string data = Fresh.NewDataFolder();
			// The culture in force is kept here and restored in finally, even when the assertion
			// fails.
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				Fresh.Call(data, typeof(PanelTests), nameof(SeedCharge));
				// The next start on the same device, now set to German.
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				// At 15 minutes per unit, 31 minutes give floor(31 / 15) = 2 units, so the battery
				// reads 2/10.
				Assert.Contains("CarName: Battery 2/10", Scripts.Garage(data, "text " + P + "TopBar/CarName"));
			}
			finally { CultureInfo.CurrentCulture = culture; }
		}

		/// <summary>Returns null: the result is what the host printed, then the sound snapshot, quality and saved settings.</summary>
		public static string Settings()
		{
			// The script turns off music, sound effects and visual effects and opens rate, mail
			// and restore. It then picks the joystick and switches the language to Russian, then
			// Ukrainian, then back to English, reading labels in between. Last, it reads About and
			// toggles the face-camera option.
			Scripts.Run("Garage", "frames 5\nclick " + P + "TopBar/SettingsButton\nclick " + Tab + "General/Buttons_1/MusicToggle\n"
				+ "click " + Tab + "General/Buttons_1/SoundEffectsToggle\nclick " + Tab + "General/Buttons_1/VisualEffectsToggle\n"
				+ "click " + Tab + "General/Buttons_2/RateButton\nclick " + Tab + "General/Buttons_2/MailButton\nclick " + Tab + "General/Buttons_2/RestoreButton\n"
				+ "wait 1\nclick " + P + "SettingsPanel/TabButtons/Controls\nclick " + Tab + "Controls/JoystickToggle\nclick " + P + "SettingsPanel/TabButtons/Languages\n"
				+ "click " + Tab + "Languages/RussianToggle\ntext " + P + "SettingsPanel/TabButtons/Languages\nclick " + Tab + "Languages/UkrainianToggle\n"
				+ "text " + P + "TopBar/BackButton\nclick " + Tab + "Languages/EnglishToggle\ntext " + P + "SettingsPanel/TabButtons/Languages\n"
				+ "click " + P + "SettingsPanel/TabButtons/About\ntext " + Tab + "About\nclick " + P + "SettingsPanel/TabButtons/Everyplay\n"
				+ "click " + Tab + "Everyplay/Buttons/FaceCameraToggle\nquit");
			// After the host quits, the snapshot name, the quality level and the saved settings
			// JSON are printed on one line. The test expects Silence, 0 and the saved toggles
			// there.
			System.Console.WriteLine(UnityEngine.Audio.AudioMixerSnapshot.current.name + " quality " + QualitySettings.GetQualityLevel() + " "
				+ branoren.SharedObject.getString("data", ""));
			return null;
		}

		[Fact]
		public void SettingsAreSavedAndAppliedAndTheLanguageRelabelsTheScreen()
		{
			// UNITY_PLATFORM is set before Fresh.Call so the run sees IPhonePlayer, and it is
			// cleared in finally.
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
			try
			{
				string output = Fresh.Call(Fresh.NewDataFolder(), typeof(PanelTests), nameof(Settings));
				Assert.Contains("Silence quality 0", output);
				// control 2 is the value the saved settings hold once the joystick is picked on
				// the Controls tab.
				Assert.Contains("\"soundEnabled\":false,\"musicEnabled\":false,\"fxEnabled\":false,\"control\":2", output);
				Assert.Contains("[Etcetera] open the review page in the Play Store", output);
				Assert.Contains("Application.OpenURL: http://api.feedback.example/feedback/form.php?appname=", output);
				Assert.Contains("[Purchasing] restore: nothing to restore", output);
				// The Languages tab label follows each language picked and reads Language again
				// once English is chosen.
				Assert.Contains("Languages/Label: Язык", output);
				Assert.Contains("BackButton/Label: Назад", output);
				Assert.Contains("Languages/Label: Language", output);
				Assert.Contains("About/Text: Version 1.0 (13)", output);
				Assert.Contains("onFaceCamRecordingPermission(): False", output);
			}
			finally { Environment.SetEnvironmentVariable("UNITY_PLATFORM", null); }
		}

		[Fact]
		public void FacebookConnectsAndTheLeaderboardListsTheFriendsWithTheirProgress()
		{
			// EnsureStarted gives the score server's base address. Each post sends one body, for
			// example {"id":"1002","progress":4,"gold":2,"silver":1,"copper":0}.
			// EnsureSuccessStatusCode throws if the server refuses it, failing the test before the
			// host runs.
			string server = ScoreServer.EnsureStarted();
			using (var client = new HttpClient())
				foreach (string score in new[] { "\"1002\",\"progress\":4,\"gold\":2", "\"1003\",\"progress\":2,\"gold\":1", "\"1004\",\"progress\":1,\"gold\":0" })
					client.Send(new HttpRequestMessage(HttpMethod.Post, server + "score") { Content = new StringContent("{\"id\":" + score + ",\"silver\":1,\"copper\":0}", Encoding.UTF8) }).EnsureSuccessStatusCode();
			// FB_ACCOUNT and FB_DATA pick account 1001 and the accounts file, found five levels
			// above the test output folder; both are cleared in finally.
			Environment.SetEnvironmentVariable("FB_ACCOUNT", "1001");
			Environment.SetEnvironmentVariable("FB_DATA", Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/Facebook/accounts.json")));
			try
			{
				// Connect followed by Disconnect must leave the Connect button shown. Later, the
				// track list's Facebook tile logs in again, the leaderboard lists the three
				// friends posted above, and the invite item sends the request to all three.
				string output = Scripts.Garage(Fresh.NewDataFolder(), "click " + P + "TopBar/SettingsButton\nclick " + Tab + "General/Facebook/ConnectButton\nclick " + Tab + "General/Facebook/DisconnectButton\n"
					+ "tree " + Tab + "General/Facebook\nwait 1\nclick " + P + "TopBar/BackButton\nclick " + P + "ShowRoomPage/BuyButton\nwait 1\n"
					+ "click " + P + "ShowRoomPage/RaceButton\nclick " + P + "TracksPage/Scroll View/Viewport/Content/FacebookView(Clone)\nwait 1\n"
					+ "click " + P + "TracksPage/PrevButton\ntext " + P + "TracksPage/LeaderboardPanel\n"
					+ "click " + P + "TracksPage/LeaderboardPanel/CompetitorPanel/Viewport/Content/InviteItemRenderer");
				Assert.Contains("FacebookContent::loginCompleteCallback(): True", output);
				Assert.Contains("Facebook [FacebookContent]\n  ConnectButton", output);
				Assert.Contains("RequestService::sendGetScore(): 3 of 3 friends have scores", output);
				Assert.Contains("FacebookView::loginCompleteCallback(): True", output);
				Assert.Contains("Winner_1/Name: Ben", output);
				Assert.Contains("ItemRenderer(Clone)/Name: Ann", output);
				Assert.Contains("app request \"Come and race with me!\" sent to 1002, 1003, 1004", output);
			}
			finally
			{
				Environment.SetEnvironmentVariable("FB_ACCOUNT", null);
				Environment.SetEnvironmentVariable("FB_DATA", null);
			}
		}

		[Fact]
		public void AchievementsFromPurchasesAndUpgradesReachTheSocialPlatform()
		{
			string upgrade = "click " + P + "ShowRoomPage/AccelerationPanel/UpgradeButton\nwait 1\n";
			// With 1000 coins the script makes one Buy and five acceleration steps. By the end,
			// the test expects the collector and sprinter achievements each reported at 100,
			// besides the two UI calls.
			string output = Scripts.Garage(Fresh.NewDataFolder(), "click " + P + "ShowRoomPage/GameCenterPanel/AchievementsButton\nclick " + P + "ShowRoomPage/GameCenterPanel/LeaderboardButton\n"
				+ "console coins 1000\nclick " + P + "ShowRoomPage/BuyButton\nwait 1\n" + upgrade + upgrade + upgrade + upgrade + upgrade);
			Assert.Contains("Social: ShowAchievementsUI", output);
			Assert.Contains("Social: ShowLeaderboardUI", output);
			Assert.Contains("Social: ReportProgress " + GPGSConstants.achievement_collector + " 100", output);
			Assert.Contains("Social: ReportProgress " + GPGSConstants.achievement_sprinter + " 100", output);
		}

		[Fact]
		public void TheSharePanelSavesThePaparazzoShotAsPngAndSharesIt()
		{
			string data = Fresh.NewDataFolder();
			// Sharing right after the Buy names the vehicle in the message and writes
			// ShareScreenShot.png into the data folder. The panel is then opened, closed at once
			// and opened again before the paparazzo's tree is read.
			string output = Scripts.Garage(data, "click " + P + "ShowRoomPage/BuyButton\nwait 1\nclick " + P + "ShowRoomPage/ShareButton\nwait 1\nclick " + P + "SharePanel/ShareButton\n"
				+ "click " + P + "TopBar/BackButton\nwait 1\nclick " + P + "ShowRoomPage/ShareButton\nclick " + P + "TopBar/BackButton\nclick " + P + "ShowRoomPage/ShareButton\nwait 1\n"
				+ "tree " + P + "ShowroomPaparazzo");
			Assert.Contains("(Share): Look at my new vehicle: Formula One!", output);
			Assert.True(File.Exists(Path.Combine(data, "ShareScreenShot.png")));
			// Opened again at once, the panel leaves no paparazzo camera on.
			Assert.Contains("ShowroomPaparazzo [ShowroomPaparazzoController]\n> pause", output);
		}

		[Fact]
		public void TheMultiplayerPanelOpensWithItsLogin()
		{
			// Opening the panel and clicking login must print the panel's test label and the login
			// handler's name.
			string output = Scripts.Garage(Fresh.NewDataFolder(), "click " + P + "ShowRoomPage/MultiplayerButton\nclick " + P + "MultiplayerPanel/Login/LoginButton");
			Assert.Contains("Multiplayer test", output);
			Assert.Contains("loginButtonClick()", output);
		}
	}
}
