/*
 * Runs the daily bonus screen. Awake hides the bonus, reward and next buttons and the season
 * reward panel, and other code reveals them through the public accessors. Each collect handler
 * calls claimGift on the current DailyBonus level and then hides its own button. nextButtonClick
 * fades the screen, records the analytics event, and loads the Garage scene when the overlay
 * reports that the fade is complete.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using branoren;

namespace galveLix
{
	public class DailyBonusMenu : MonoBehaviour
	{
		private SeasonRewardPanel _seasonRewardPanel;
		private Transform _collectButton;
		private Transform _rewardButton;
		private Transform _nextButton;

		public SeasonRewardPanel seasonRewardPanel	{get{return(_seasonRewardPanel);}}

		public Transform collectButton				{get{return(_collectButton);}}

		public Transform rewardButton				{get{return(_rewardButton);}}

		public Transform nextButton					{get{return(_nextButton);}}

		public void applyLocale()
		{
		}

		public void collectBonusButtonClick()
		{
			(Level.instance as DailyBonus).claimGift();

			SoundPlayer.instance.play("ButtonClick");

			// Hiding the button right after the claim stops the same button from claiming again.
			_collectButton.gameObject.SetActive(false);
		}

		public void collectRewardButtonClick()
		{
			(Level.instance as DailyBonus).claimGift();

			SoundPlayer.instance.play("ButtonClick");

			_rewardButton.gameObject.SetActive(false);
		}

		public void nextButtonClick()
		{
			// onScreenFadeNextComplete removes this listener before it loads the scene.
			ScreenOverlay.instance.addEventListener("complete", onScreenFadeNextComplete);
			ScreenOverlay.instance.fadeIn(0.35f);

			SoundPlayer.instance.play("ButtonClick");

			AnalyticsDecorator.instance.completeDailyBonus();
		}

		private void onScreenFadeNextComplete(CustomEvent customEvent)
		{
			ScreenOverlay.instance.removeEventListener("complete", onScreenFadeNextComplete);

			SceneManager.LoadScene("Garage");
		}

		#region MONO
		public void Awake()
		{
			_collectButton=transform.Find("Navigation").Find("BonusButton");
			_rewardButton=transform.Find("Navigation").Find("RewardButton");
			_nextButton=transform.Find("Navigation").Find("NextButton");
			_seasonRewardPanel=transform.Find("SeasonRewardPanel").GetComponent<SeasonRewardPanel>();

			_collectButton.gameObject.SetActive(false);
			_rewardButton.gameObject.SetActive(false);
			_nextButton.gameObject.SetActive(false);
			_seasonRewardPanel.gameObject.SetActive(false);
		}
		#endregion
	}
}
