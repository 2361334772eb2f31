/*
 * Shows a loading scene between two scenes. loadScene stores the target name in a static field and
 * opens the Loader scene; its Start shows a random tip, requests ads and, after a fixed 3-second
 * pause, loads the target asynchronously, clearing the name once loading is done.
 */
using branoren;

using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace galveLix
{
	public class Loader : MonoBehaviour
	{
		[SerializeField]
		private Text _loadingText;

		[SerializeField]
		private TitlePanel _titlePanel;

		private const int TipCount = 9;

		private static string _sceneName = string.Empty;

		public static void loadScene(string sceneName)
		{
			_sceneName = sceneName;
			SceneManager.LoadScene("Loader");
		}

		private void Awake()
		{
			Time.timeScale = 1;
		}

		private void Start()
		{
			StartCoroutine(loadNewScene());
			// Interstitial and native ads are requested for every target except DailyBonus and
			// Garage, while rewarded video is always requested.
			if(_sceneName != "DailyBonus" && _sceneName != "Garage")
			{
				AdMobDecorator.instance.requestInterstitial();
				AdMobDecorator.instance.requestNative();
			}
			AdMobDecorator.instance.requestRewardedVideo();
			ScreenOverlay.instance.fadeOut(0.35f, 0.0f, true);
			_titlePanel.open(0.35f);
			// Integer Random.Range excludes 10, so the keys tip_1 to tip_9 are used.
			_loadingText.text = LocaleManager.getString("tip_" + UnityEngine.Random.Range(1,10));
		}

		private IEnumerator loadNewScene()
		{
			yield return new WaitForSeconds(3f);
			AsyncOperation async = SceneManager.LoadSceneAsync(_sceneName);
			while (!async.isDone)
			{
				yield return null;
			}
			_sceneName = string.Empty;
		}
	}
}
