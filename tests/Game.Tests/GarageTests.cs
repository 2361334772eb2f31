/*
 * Drives the Garage scene through a scripted host and checks the text it prints. Seed, Browse and
 * BrowseWithoutOne are static so that Fresh.Call can run them inside a data folder. Browse and
 * BrowseWithoutOne mix script lines with Actions that run between them, and Probe prints layout
 * values that the host's text commands cannot reach. Tests that start the Garage twice on one
 * folder check that the first run's changes were saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using galveLix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The Garage scene's jobs, driven through the host as a user drives the showroom.</summary>
	public class GarageTests
	{
		/// <summary>
		/// Page ends in a slash so that control names can be appended to it; Find needs the slash
		/// trimmed to reach the page object itself.
		/// </summary>
		private const string Page = Scripts.Panel + "ShowRoomPage/";
		private const string Bar = Scripts.Panel + "TopBar/";

		/// <summary>Leaves settings as a finished race would (coins, winnings, tutorial), for the next start to read.</summary>
		public static string Seed(int coins, int winning, bool raceFinished)
		{
			// init comes first, so the values set below land in the data that flush then saves.
			SettingManager.instance.init();
			SettingManager.data.coins = coins;
			SettingManager.data.winning = winning;
			SettingManager.data.tutorialRaceFinish = raceFinished;
			SettingManager.instance.flush();
			return "seeded";
		}

		/// <summary>Prints what the screen shows but the host cannot: bar widths (the weight bar's beside the shown vehicle's weight out of 55), platform angle.</summary>
		private static void Probe()
		{
			Transform page = Host.Program.Find(Page.TrimEnd('/')).transform;
			// The weight and the bar width are both printed with invariant two-decimal formatting,
			// so the test's back-reference can require the same text whatever the culture. For
			// example, a weight of 22 gives 22 / 55 = 0.40, and the first bar segment must then
			// read 0.40.
			float weight = page.GetComponent<GarageView>().curCar.GetComponentInChildren<DestructibleVehicle>().weight / 55f;
			System.Console.WriteLine("probe: weight " + Widths(page.Find("WeightPanel/ProgressBar")).First() + " of " + weight.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)
				+ ", speed bar " + string.Join(" ", Widths(page.Find("SpeedPanel/ProgressBar")))
				+ ", platform " + Mathf.RoundToInt(Host.Program.Find("Showroom/CarPlatform").transform.localEulerAngles.y));
		}

		private static IEnumerable<string> Widths(Transform bar)
		{
			// GetComponentsInChildren includes the bar itself if it carries a LayoutElement, and
			// it returns the widths in hierarchy order.
			return bar.GetComponentsInChildren<LayoutElement>().Select(e => e.flexibleWidth.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
		}

		public static string Browse()
		{
			Action probe = Probe;
			// The drag runs 600 pixels to the right at one height. The waits let each vehicle
			// switch or platform spin settle before the next read.
			return Scripts.Run("Garage", "wait 1", probe, "click " + Page + "NextButton", "wait 0.3", "text " + Page + "CarName", "text " + Page + "BuyButton", probe,
				"click " + Page + "PrevButton", "wait 0.3", "text " + Page + "CarName", "drag 300 300 900 300", "wait 0.5", probe, "quit");
		}

		[Fact]
		public void FirstStartCreatesSettingsAndSaveAndASecondStartRestoresThem()
		{
			string data = Fresh.NewDataFolder();
			Assert.Contains("Create SaveGame", Scripts.Garage(data, "console coins 500"));
			// The settings are written to SharedObject.json and the save to the file named data.
			Assert.True(File.Exists(Path.Combine(data, "SharedObject.json")) && File.Exists(Path.Combine(data, "data")));

			// A second start on the same folder must load rather than create, and it must show the
			// coins set in the first run.
			string second = Scripts.Garage(data, "text " + Bar + "CoinsButton");
			Assert.DoesNotContain("Create SaveGame", second);
			Assert.Contains("CoinsButton/Text: 500", second);
		}

		/// <summary>The Garage opened again on a vehicle table without the Bug Car: Next goes on from the Formula One.</summary>
		public static string BrowseWithoutOne()
		{
			// The table is replaced after the Garage has already loaded, so the console load that
			// follows reopens the scene to make it read the shortened table.
			Action shorter = () =>
			{
				CarsBase table = JsonUtility.FromJson<CarsBase>(Resources.Load<TextAsset>("cars").text);
				table.carsSlots.RemoveAll(c => c.name == "BugCar");
				Engine.AddAsset("cars", new TextAsset(System.Text.Encoding.UTF8.GetBytes(JsonUtility.ToJson(table))));
			};
			return Scripts.Run("Garage", "wait 1", shorter, "console load Garage", "wait 1", "click " + Page + "NextButton", "wait 0.3", "text " + Page + "CarName", "quit");
		}

		[Fact]
		public void BrowsingShowsEachVehicleAndADragSpinsThePlatform()
		{
			string output = Fresh.Call(Fresh.NewDataFolder(), typeof(GarageTests), nameof(Browse));
			// Each vehicle's speed-bar widths sum to one. For the starting vehicle that is 0.22 +
			// 5 × 0.05 + 0.53 = 1.00. Both probes taken before the drag expect the platform at
			// 205.
			Assert.Matches("probe: weight (\\S+) of \\1, speed bar 0.22 0.05 0.05 0.05 0.05 0.05 0.53, platform 205", output);
			Assert.Contains("CarName: Bug Car", output);
			Assert.Contains("BuyButton/Price: 500", output);
			Assert.Matches("probe: weight (\\S+) of \\1, speed bar 0.20 0.05 0.05 0.05 0.05 0.05 0.55, platform 205", output);
			Assert.Contains("CarName: Formula One", output);
			// Only the text from the last probe onward is searched. The lookahead fails only when
			// the angle is exactly 205, so any other angle the drag leaves passes.
			Assert.Matches("probe: weight (\\S+) of \\1, [^\n]*, platform (?!205\n)", output.Substring(output.LastIndexOf("probe")));

			Assert.Contains("CarName: Handcart", Fresh.Call(Fresh.NewDataFolder(), typeof(GarageTests), nameof(BrowseWithoutOne)));
		}

		[Fact]
		public void BuyingPaysCoinsOrBeadsKeepsTheVehicleAndShortFundsOpenTheBank()
		{
			string data = Fresh.NewDataFolder();
			// With 600 coins, the Bug Car's price of 500 leaves 100 once the five-second count
			// ends. Two Prevs then reach the Flying Saucer: 100 beads open the beads bank, and 400
			// beads leave 100, so it costs 300 beads.
			string buy = Scripts.Garage(data, "click " + Page + "BuyButton", "click " + Page + "NextButton", "wait 0.3",
				"click " + Page + "BuyButton", "tree " + Scripts.Panel + "CoinsBankPanel",
				"console coins 600", "click " + Bar + "BackButton", "click " + Page + "BuyButton", "wait 5", "text " + Bar + "CoinsButton",
				"click " + Page + "PrevButton", "wait 0.3", "click " + Page + "PrevButton", "wait 0.3", "text " + Page + "CarName",
				"console beads 100", "click " + Page + "BuyButton", "tree " + Scripts.Panel + "BeadsBankPanel",
				"console beads 400", "wait 0.7", "click " + Bar + "BackButton", "click " + Page + "BuyButton", "wait 5", "text " + Bar + "BeadsButton");
			Assert.Contains("CoinsBankPanel [", buy);
			Assert.Contains("CoinsButton/Text: 100", buy);
			Assert.Contains("CarName: Flying Saucer", buy);
			Assert.Contains("BeadsBankPanel [", buy);
			Assert.Contains("BeadsButton/Text: 100", buy);

			// A new start must show the bought Flying Saucer with a Race button and no Buy button,
			// so both the choice and the ownership were saved.
			string again = Scripts.Garage(data, "text " + Page + "CarName", "tree " + Page.TrimEnd('/'));
			Assert.Contains("CarName: Flying Saucer", again);
			Assert.Contains("RaceButton", again);
			Assert.DoesNotContain("BuyButton", again);
		}

		[Fact]
		public void EachUpgradeGoesToMaxPayingEachStepAndIsSaved()
		{
			string data = Fresh.NewDataFolder();
			Scripts.Garage(data, "click " + Page + "BuyButton", "console coins 1200");
			// Each of the four upgrades gets six clicks, 24 in all. With every kind at MAX and the
			// bar at 0, the 1200 coins must cover every paid step exactly.
			var clicks = new List<string>();
			foreach (string kind in new[] { "Acceleration", "Handling", "Speed", "Robustness" })
				clicks.AddRange(Enumerable.Repeat("click " + Page + kind + "Panel/UpgradeButton", 6));
			string upgraded = Scripts.Garage(data, clicks.Concat(new[] { "text " + Page + "SpeedPanel/UpgradeButton", "text " + Bar + "CoinsButton" }).ToArray());
			Assert.Contains("SpeedPanel/UpgradeButton/Price: MAX", upgraded);
			Assert.Contains("CoinsButton/Text: 0", upgraded);

			string again = Scripts.Garage(data, "text " + Page);
			foreach (string kind in new[] { "Acceleration", "Handling", "Speed", "Robustness" })
				Assert.Contains(kind + "Panel/UpgradeButton/Price: MAX", again);
		}

		[Fact]
		public void TopBarCountsWinningsUpAndOpensAndClosesItsPanels()
		{
			string data = Fresh.NewDataFolder();
			// The seed leaves 100 coins and 50 winnings. The bar reads 100 at once and 150 after
			// the five-second count-up.
			Fresh.Call(data, typeof(GarageTests), nameof(Seed), 100, 50, false);
			string output = Fresh.Host(data, "Garage", "frames 2\ntext " + Bar + "CoinsButton\nwait 5\ntext " + Bar + "CoinsButton\n"
				+ "click " + Bar + "CoinsButton\ntext " + Bar + "CarName\ntext Showroom/GarageMenu/Panel/CoinsBankPanel/Content\nwait 0.7\n"
				+ "click " + Bar + "BackButton\ntext Showroom/GarageMenu/Panel/CoinsBankPanel/Content\nwait 0.7\n"
				+ "click " + Bar + "BeadsButton\ntree Showroom/GarageMenu/Panel/BeadsBankPanel\nwait 0.7\nclick " + Bar + "BackButton\nwait 0.7\n"
				+ "click " + Bar + "SettingsButton\ntext " + Bar + "CarName\nquit\n");
			// The trailing newline makes the match need exactly 100, not a longer number that
			// starts with it.
			Assert.Contains("CoinsButton/Text: 100\n", output);
			Assert.Contains("CoinsButton/Text: 150\n", output);
			Assert.Contains("CarName: Bank", output);
			Assert.Contains("CoinsBankPanel/Content/Text: ", output);
			Assert.Contains("CoinsBankPanel/Content/Text (inactive)", output);
			Assert.Contains("BeadsBankPanel [", output);
			Assert.Contains("CarName: Settings", output);
		}

		[Fact]
		public void PurchaseAndUpgradeToastsShowAndComplete()
		{
			string data = Fresh.NewDataFolder();
			string toast = "text " + Scripts.Panel + "TutorialToast";
			string purchase = Scripts.Garage(data, "wait 1", toast, "click " + Page + "BuyButton", toast);
			Assert.Contains("TutorialToast/Label: <color=#FFFFFF>Buy a new vehicle", purchase);
			Assert.Contains("TutorialToast/Label (inactive): <color=#FFFFFF>Buy a new vehicle", purchase);

			// The second seed marks the tutorial race finished and leaves 20 coins. The upgrade
			// toast then shows instead of the purchase toast and goes inactive after one speed
			// step.
			Fresh.Call(data, typeof(GarageTests), nameof(Seed), 20, 0, true);
			string upgrade = Scripts.Garage(data, "wait 1", toast, "click " + Page + "SpeedPanel/UpgradeButton", toast);
			Assert.Contains("TutorialToast/Label: <color=#FFFFFF>Upgrade your vehicle", upgrade);
			Assert.Contains("TutorialToast/Label (inactive): <color=#FFFFFF>Upgrade your vehicle", upgrade);
		}
	}
}
