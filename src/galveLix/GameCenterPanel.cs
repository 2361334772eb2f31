/*
 * Buttons open the achievements or leaderboard view. If the player is not yet authenticated,
 * authentication runs first, and the matching callback opens the view only when it succeeds.
 */
using UnityEngine;

namespace galveLix
{
	public class GameCenterPanel : MonoBehaviour
	{
		public void achievementButtonClick()
		{
			Console.trace("achievementButtonClick");

			if (SocialDecorator.instance.isAuthenticated == false)
			{
				SocialDecorator.instance.authenticate(onAuthenticationAchievementsComplete, true);
			}
			else
			{
				SocialDecorator.instance.showAchievements();
			}

			// The click sound plays at once, even while authentication is still pending.
			SoundPlayer.instance.play("ButtonClick");
		}

		/// <summary>
		/// A failed authentication opens nothing, and the player can tap again to retry.
		/// </summary>
		private void onAuthenticationAchievementsComplete(bool success)
		{
			Console.trace("onAuthenticationAchievementsComplete(): " + success);

			if (success)
			{
				SocialDecorator.instance.showAchievements();
			}
		}

		public void leaderboardButtonClick()
		{
			Console.trace("leaderboardButtonClick");

			if (SocialDecorator.instance.isAuthenticated == false)
			{
				SocialDecorator.instance.authenticate(onAuthenticationLeaderboardComplete, true);
			}
			else
			{
				SocialDecorator.instance.showLeaderboard();
			}

			SoundPlayer.instance.play("ButtonClick");
		}

		private void onAuthenticationLeaderboardComplete(bool success)
		{
			Console.trace("onAuthenticationLeaderboardComplete(): " + success);

			if (success)
			{
				SocialDecorator.instance.showLeaderboard();
			}
		}
	}
}
