// Stand-in for Prime31's Etcetera plugin for Android (Prime31.EtceteraAndroid, EtceteraAndroidManager): what
// would open or be shared is printed; no dialog is shown, so no answer event fires.
using System;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		private static void record(string line)
		{
			Debug.Log("[Etcetera] " + line);
		}

		public static void openReviewPageInPlayStore(bool openInBrowser)
		{
			record("open the review page in the Play Store");
		}

		public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message)
		{
			record("ask for review: " + title + " / " + message);
		}

		public static void shareWithNativeShareIntent(string text, string subject, string chooserTitle, string pathToImage)
		{
			record("share \"" + subject + "\" (" + chooserTitle + "): " + text + " [" + pathToImage + "]");
		}
	}

	public static class EtceteraAndroidManager
	{
		public static event Action askForReviewDontAskAgainEvent;
		public static event Action askForReviewRemindMeLaterEvent;
		public static event Action askForReviewWillOpenMarketEvent;
	}
}
