/*
 * Drives the daily alert screen. Awake hides the alert panel and the next button. nextButtonClick
 * starts a screen fade, deletes the save file, and resets and flushes the settings. The Garage
 * scene loads once the overlay reports that its fade is complete.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using branoren;

namespace galveLix
{
	public class DailyAlertMenu : MonoBehaviour
	{
		private DailyAlertPanel _dailyAlertPanel;

		private Transform _nextButton;

		public DailyAlertPanel dailyAlertPanel	{get{return(_dailyAlertPanel);}}

		public Transform nextButton				{get{return(_nextButton);}}

		public void applyLocale()
		{
		}

		public void nextButtonClick()
		{
			// The listener is registered before fadeIn starts. The handler unregisters itself, so
			// later fades on the shared overlay do not trigger another scene load.
			ScreenOverlay.instance.addEventListener("complete", onScreenFadeNextComplete);
			ScreenOverlay.instance.fadeIn(0.35f);

			BinarySaver.Delete(GlobalSettings.File_save);
			SettingManager.instance.resetData();
			SettingManager.instance.flush();

			AnalyticsDecorator.instance.completeDailyAlert();
		}

		private void onScreenFadeNextComplete(CustomEvent customEvent)
		{
			ScreenOverlay.instance.removeEventListener("complete", onScreenFadeNextComplete);

			SceneManager.LoadScene("Garage");
		}

		#region MONO
		public void Awake()
		{
			_nextButton=transform.Find("Navigation").Find("NextButton");
			_dailyAlertPanel=transform.Find("AlertPanel").GetComponent<DailyAlertPanel>();

			_nextButton.gameObject.SetActive(false);
			_dailyAlertPanel.gameObject.SetActive(false);
		}
		#endregion
	}
}
