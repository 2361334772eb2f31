/*
 * Reports what the player does to GameAnalytics. Screens, buttons, ads and tutorials become design
 * events ("Part:Part"), races and tutorials progression events, coins, beads and battery charges
 * resource events (amounts are sent positive, whatever sign the caller uses for beads prices), a
 * Google Play purchase a business event in cents, and store failures error events. One lazily
 * created instance serves every scene.
 */
using GameAnalyticsSDK;

using UnityEngine;

namespace galveLix
{
	public class AnalyticsDecorator
	{
		private static AnalyticsDecorator _instance = null;

		private AnalyticsDecorator()
		{
		}

		public static AnalyticsDecorator instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new AnalyticsDecorator();
				}
				return _instance;
			}
		}

		private void design(string eventName)
		{
			GameAnalytics.NewDesignEvent(eventName);
		}

		private void resource(GAResourceFlowType flowType, string currency, int amount, string itemType, string itemId)
		{
			GameAnalytics.NewResourceEvent(flowType, currency, Mathf.Abs(amount), itemType, itemId);
		}

		// Game flow

		public void playControls(SettingData.ControlType control)
		{
			design("Play:Controls:" + control);
		}

		public void playLanguage(string locale)
		{
			design("Play:Language:" + locale);
		}

		public void startShowroom()
		{
			design("Showroom:Start");
		}

		public void completeShowroom()
		{
			design("Showroom:Complete");
		}

		public void completeDailyBonus()
		{
			design("DailyBonus:Complete");
		}

		public void completeDailyAlert()
		{
			design("DailyAlert:Complete");
		}

		public void settingsOpen()
		{
			design("Settings:Open");
		}

		public void multiplayerOpen()
		{
			design("Multiplayer:Open");
		}

		public void bankBeadsOpen()
		{
			design("Bank:Beads:Open");
		}

		public void bankCoinsOpen()
		{
			design("Bank:Coins:Open");
		}

		public void proceedResult(string step)
		{
			design("Result:" + step);
		}

		public void proceedTutorial(SettingData.TutorialSlide slide, bool complete)
		{
			GameAnalytics.NewProgressionEvent(complete ? GAProgressionStatus.Complete : GAProgressionStatus.Start, "Tutorial", slide.ToString());
		}

		public void startRace(string season, string scene)
		{
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, season, scene);
		}

		public void completeRace(string season, string scene)
		{
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, season, scene);
		}

		public void failRace(string season, string scene)
		{
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, season, scene);
		}

		// Vehicles

		/// <summary>
		/// The vehicle's index in the cars table, the number of tracks reached, and the coins and
		/// beads the player has earned so far.
		/// </summary>
		public void unlockVehicle(int vehicleIndex, int trackIndex, int coinsOverall, int beadsOverall)
		{
			string eventName = "Vehicle:Unlock:" + vehicleIndex;
			GameAnalytics.NewDesignEvent(eventName + ":Track", trackIndex);
			GameAnalytics.NewDesignEvent(eventName + ":CoinsOverall", coinsOverall);
			GameAnalytics.NewDesignEvent(eventName + ":BeadsOverall", beadsOverall);
		}

		public void upgradeVehicle(string type)
		{
			design("Vehicle:Upgrade:" + type);
		}

		// Currencies

		public void sourceCoins(string itemType, int amount, string itemId)
		{
			resource(GAResourceFlowType.Source, "Coins", amount, itemType, itemId);
		}

		public void sinkCoins(string itemType, int amount, string itemId)
		{
			resource(GAResourceFlowType.Sink, "Coins", amount, itemType, itemId);
		}

		public void sourceBeads(string itemType, int amount, string itemId)
		{
			resource(GAResourceFlowType.Source, "Beads", amount, itemType, itemId);
		}

		public void sinkBeads(string itemType, int amount, string itemId)
		{
			resource(GAResourceFlowType.Sink, "Beads", amount, itemType, itemId);
		}

		/// <summary>
		/// Battery units gained; source says how ("Gameplay", "Ads", "Beads").
		/// </summary>
		public void sourceCharges(int amount, string source)
		{
			resource(GAResourceFlowType.Source, "Charges", amount, source, "Battery");
		}

		/// <summary>
		/// The price is in the store's currency; GameAnalytics takes it in cents.
		/// </summary>
		public void transactionGooglePlay(string productId, decimal price, string currency, string receipt, string signature)
		{
			GameAnalytics.NewBusinessEventGooglePlay(currency, (int)decimal.Round(price * 100), "IAP", productId, "Bank", receipt, signature);
		}

		public void error(string message)
		{
			GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, message);
		}

		// Ads

		public void adsCoins()
		{
			design("Ads:Coins");
		}

		public void adsCharge()
		{
			design("Ads:Charge");
		}

		public void adsMultiplier()
		{
			design("Ads:Multiplier");
		}

		public void adsMultiplierAvailable()
		{
			design("Ads:MultiplierAvailable");
		}

		public void adsInterstitial()
		{
			design("Ads:Interstitial");
		}

		public void adsNative()
		{
			design("Ads:Native");
		}

		// Social

		public void facebookLogin()
		{
			design("Facebook:Login");
		}

		public void facebookLogout()
		{
			design("Facebook:Logout");
		}

		public void facebookInvite()
		{
			design("Facebook:Invite");
		}

		public void shareVehicle()
		{
			design("Share:Vehicle");
		}

		public void shareRace()
		{
			design("Share:Race");
		}

		public void shareEveryplay()
		{
			design("Share:Everyplay");
		}

		public void rateUsOpen()
		{
			design("RateUs:Open");
		}

		public void rateUsReviewClick()
		{
			design("RateUs:Review");
		}

		public void rateUsRemindMeLaterClick()
		{
			design("RateUs:RemindMeLater");
		}

		public void rateUsDontAskAgainClick()
		{
			design("RateUs:DontAskAgain");
		}
	}
}
