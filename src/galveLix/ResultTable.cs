/*
 * Runs the race-result scoreboard panel that comes before the rewards panel. Start hides the
 * navigation buttons and stops any Everyplay recording. After 1 s the buttons for the current
 * platform appear, and 0.75 s later the preview renderer is filled from the paparazzo screenshot.
 * Awake takes that renderer from under either the share button or the Twitter button, so the
 * preview sits inside the button that will be visible. Next hides this panel and turns on the
 * ResultProfit panel.
 */
using System.IO;
using Prime31;
using UnityEngine;
using UnityEngine.UI;

namespace galveLix
{
	public class ResultTable : MonoBehaviour
	{
		private WinnerShareItemRenderer _itemRenderer;

		private Transform _twitterTransform;
		private Transform _shareTransform;
		private Transform _everyplayTransform;
		private Transform _nextTransform;

		public void nextButtonClick()
		{
			gameObject.SetActive(false);
			((GrandPrix) Level.instance).gameMenu.resultProfit.gameObject.SetActive(true);
			SoundPlayer.instance.play("ButtonClick");
		}

		public void everyplayButtonClick()
		{
			SoundPlayer.instance.play("ButtonClick");

			// With recording turned off in settings there is no clip to replay, so an alert is
			// shown instead.
			if (SettingManager.data.everyplayRecordEnabled)
			{
				Everyplay.PlayLastRecording();
				AnalyticsDecorator.instance.shareEveryplay();
			}
			else
			{
				((GrandPrix) Level.instance).showEveryplayAlert(); 
			}
		}

		public void tweetButtonClick()
		{
			SoundPlayer.instance.play("ButtonClick");

			var tr = _itemRenderer.transform.Find("RawImage");
			var image = tr.GetComponent<RawImage>();
			// The file name is fixed, so each share overwrites the previous screenshot.
			var path = Application.persistentDataPath + "/ShareScreenShot.png";

			// The preview texture must be a Texture2D; otherwise the cast yields null and
			// EncodeToPNG throws.
			var screenshot = image.texture as Texture2D;
			byte[] pngShot = screenshot.EncodeToPNG();
			var newFile = File.Open(path, FileMode.Create);
			var writer = new BinaryWriter(newFile);
			writer.Write(pngShot);
			// Closing the stream writes the PNG to disk before its path is handed to the share
			// intent.
			newFile.Close();

			Console.trace("shareCaption = " + _itemRenderer.shareCaption);
			Console.trace("shareText = " + _itemRenderer.shareText);

			EtceteraAndroid.shareWithNativeShareIntent(_itemRenderer.shareText, "Blocky Racing", _itemRenderer.shareCaption, path);
			AnalyticsDecorator.instance.shareRace();
		}

		private void showButtonsInvoker()
		{
			Invoke("showSharePreviewInvoker", 0.75f);

			// Twitter is offered on iPhone, and the native share on Android and in the editor.
			_twitterTransform.gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
			_shareTransform.gameObject.SetActive(Application.platform == RuntimePlatform.Android || Application.isEditor);
			_everyplayTransform.gameObject.SetActive(true);
			_nextTransform.gameObject.SetActive(true);

			SoundPlayer.instance.play("ItemShow");
		}

		private void showNextButtonInvoker()
		{
			_nextTransform.gameObject.SetActive(true);
			SoundPlayer.instance.play("ItemShow");
		}

		private void showSharePreviewInvoker()
		{
			PaparazzoController paparazzoController = ((GrandPrix) Level.instance).gameMenu.paparazzo;
			ScreenshotData screenshotData = paparazzoController.getScreenShotData();
			_itemRenderer.setItem(screenshotData.texture, screenshotData);
			SoundPlayer.instance.play("CreatePreview");
		}

		public void Awake()
		{
			var tr = transform.Find("Navigation");
			_twitterTransform = tr.Find("TwitterButton");
			_shareTransform = tr.Find("ShareButton");
			_everyplayTransform = tr.Find("EveryplayButton");
			_nextTransform = tr.Find("NextButton");

			// Uses the same platform test as the share button's visibility, which keeps the
			// preview inside the button that is shown.
			if (Application.platform == RuntimePlatform.Android || Application.isEditor)
			{
				_itemRenderer = _shareTransform.Find("Preview/ShareItemRenderer").GetComponent<WinnerShareItemRenderer>();
			}
			else
			{
				_itemRenderer = _twitterTransform.Find("Preview/ShareItemRenderer").GetComponent<WinnerShareItemRenderer>();
			}
		}

		public void Start()
		{
			_twitterTransform.gameObject.SetActive(false);
			_shareTransform.gameObject.SetActive(false);
			_everyplayTransform.gameObject.SetActive(false);
			_nextTransform.gameObject.SetActive(false);

			// The face cam session is stopped before the recording, so both end together.
			if (Everyplay.IsRecording())
			{
				if (Everyplay.FaceCamIsSessionRunning())
				{
					Everyplay.FaceCamStopSession();
				}
				Everyplay.StopRecording();
			}

			Invoke("showButtonsInvoker", 1.0f);

			AnalyticsDecorator.instance.proceedResult("Score");
		}
	}
}
