/*
 * The end-of-race banner. Start hides the remove-ads and next buttons, shows a native ad, logs
 * analytics, and reveals the buttons after 2.5 s through Invoke. The next button fades the screen
 * and removes the native ad. After the fade it loads DailyBonus when the current season is won and
 * its award is not yet received, and the Garage otherwise. The remove-ads button subscribes to the
 * store's purchase event, starts the RemoveAds purchase, and sets isAdRemoved on success.
 */
using UnityEngine;
using UnityEngine.UI;
using galveLix.analytics;
using galveLix.ads;
using galveLix.message;
using branoren;

namespace galveLix
{
	public class ResultBanner : MonoBehaviour
	{
		private Transform _removeAdsTransform;
		private Transform _nextTransform;

		public void nextButtonClick()
		{
			ScreenOverlay.instance.addEventListener("complete", onScreenFadeNextComplete);
			ScreenOverlay.instance.fadeIn(0.35f);

			AdMobDecorator.instance.removeNative();

			SoundPlayer.instance.play("ButtonClick");
		}

		private void onScreenFadeNextComplete(CustomEvent customEvent)
		{
			ScreenOverlay.instance.removeEventListener("complete", onScreenFadeNextComplete);

			// For example, a won season whose award was already received goes to the Garage, just
			// as a lost season does.
			if(ShareData.curSeason.isWin && ShareData.curSeason.IsAwardReceived==false)
			Loader.loadScene("DailyBonus");
			else Loader.loadScene("Garage");
		}

		public void removeAdsButtonClick()
		{
			Console.warning(new object[]{"Buy Remove Ads Purchase"});
			// The handler is subscribed before the purchase starts and unsubscribes itself
			// whatever the outcome.
			StoreKitDecorator.instance.onPurchaseEvent+=onPurchaseComplete;
			StoreKitDecorator.instance.purchase("RemoveAds");

			SoundPlayer.instance.play("ButtonClick");
		}

		private void onPurchaseComplete(bool success, string identifier, int amount)
		{
			Console.trace(new object[]{"GeneralContent::onPurchaseComplete(): success="+success+", identifier="+identifier+", amount="+amount});
			StoreKitDecorator.instance.onPurchaseEvent-=onPurchaseComplete;
			if(success)
			{
				SettingManager.data.isAdRemoved=true;
			}
			else
			{
				Console.trace(new object[]{"Purchase fails."});
			}
		}

		private void showButtonsInvoker()
		{
			_removeAdsTransform.gameObject.SetActive(true);
			_nextTransform.gameObject.SetActive(true);

			SoundPlayer.instance.play("ItemShow");
		}

		#region MONO
		public void Awake()
		{
			Transform navigationTransform=transform.Find("Navigation");
			_removeAdsTransform=navigationTransform.Find("RemoveAdsButton");
			_nextTransform=navigationTransform.Find("NextButton");
		}

		public void Start()
		{
			_removeAdsTransform.gameObject.SetActive(false);
			_nextTransform.gameObject.SetActive(false);

			// Invoke finds the method by its name string, so renaming showButtonsInvoker silently
			// stops the 2.5 s reveal.
			Invoke("showButtonsInvoker", 2.5f);

			AdMobDecorator.instance.showNative();
			AnalyticsDecorator.instance.adsNative();
			AnalyticsDecorator.instance.proceedResult("Ads");
		}
		#endregion
	}
}
