/*
 * Announces a season reward. open(seasonName) shows the panel with a localized thank-you label and
 * text and plays the finish sound. The OK button closes the panel and reveals the reward button on
 * the DailyBonus menu, where collectRewardButtonClick claims the gift.
 */
using UnityEngine;
using UnityEngine.UI;
using branoren;

namespace galveLix
{
	public class SeasonRewardPanel : Panel
	{
		public void okButtonClick()
		{
			close();

			DailyBonusMenu dailyBonusMenu=(Level.instance as DailyBonus).menu;
			dailyBonusMenu.rewardButton.gameObject.SetActive(true);

			SoundPlayer.instance.play("ButtonClick");
		}

		#region Panel IMPLEMENT
		public override void close()
		{
			gameObject.SetActive(false);
		}

		public override void open()
		{
		}

		public void open(string seasonName)
		{
			gameObject.SetActive(true);

			Transform content=transform.Find("Content");
			Transform title=content.Find("Title");

			// The localized gratitude text is used as a format string, with the localized season
			// name as its single argument.
			string prize=string.Format(LocaleManager.getString("season_gratitude_text", true), LocaleManager.getString(seasonName, true));

			title.Find("Text").GetComponent<Text>().text=LocaleManager.getString("season_gratitude_label", true);

			content.Find("Text").GetComponent<Text>().text=prize;

			SoundPlayer.instance.play("RaceFinish");
		}
		#endregion
	}
}
