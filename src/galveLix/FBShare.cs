/*
 * Shares a link to the game on Facebook from the friends' leaderboard.
 */
using System;

using Facebook.Unity;

namespace galveLix
{
	public static class FBShare
	{
		public static void share()
		{
			FB.ShareLink(new Uri("http://www.site.example"), "Race with me", "Race my friends and me!", null, shareCallback);
		}

		private static void shareCallback(IShareResult result)
		{
			if (result.Error != null)
			{
				Console.error("FBShare::share(): " + result.Error);
			}
			else if (result.Cancelled)
			{
				Console.trace("FBShare::share(): cancelled");
			}
			else
			{
				Console.trace("FBShare::share(): posted " + result.PostId);
			}
		}
	}
}
