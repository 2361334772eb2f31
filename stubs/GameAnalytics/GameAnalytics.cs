// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics): each event is printed; nothing is
// sent. The enums GAErrorSeverity, GAProgressionStatus and GAResourceFlowType are src/GameAnalyticsSDK's.
using UnityEngine;

namespace GameAnalyticsSDK
{
	/// <summary>
	/// Events are only logged through Debug.Log, never sent to GameAnalytics; the Google Play
	/// business event also drops its receipt and signature.
	/// </summary>
	public static class GameAnalytics
	{
		private static void record(string line)
		{
			Debug.Log("[GameAnalytics] " + line);
		}

		public static void NewDesignEvent(string eventName)
		{
			record("Design " + eventName);
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			record("Design " + eventName + " " + eventValue);
		}

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
		{
			record("Progression " + progressionStatus + " " + progression01 + ":" + progression02);
		}

		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			record("Resource " + flowType + " " + currency + " " + amount + " " + itemType + ":" + itemId);
		}

		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
			record("BusinessGooglePlay " + currency + " " + amount + " " + itemType + ":" + itemId + " " + cartType);
		}

		public static void NewErrorEvent(GAErrorSeverity severity, string message)
		{
			record("Error " + severity + " " + message);
		}
	}
}
