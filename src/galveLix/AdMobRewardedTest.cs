/*
 * Test harness for rewarded ads. A button click schedules adsStartInvoker half a second later. If
 * a rewarded ad is available, that method logs an analytics event, subscribes onAdsComplete and
 * shows the ad. Start asks for interstitial, native and rewarded ads up front, and Awake turns
 * console output on.
 */
using UnityEngine;

namespace galveLix {
	public class AdMobRewardedTest : MonoBehaviour {
		//==============================================================================
		// INITIALIZE
		//==============================================================================
		public void nextButtonClick() {
			// The IsInvoking check keeps repeated clicks within the 0.5 s delay from queuing more
			// than one show.
			if(!IsInvoking("adsStartInvoker")) Invoke("adsStartInvoker", 0.5f);
		}
		
		private void adsStartInvoker() {
			Console.trace("AdMobRewardedTest::adsStartInvoker(): " + AdMobDecorator.instance.isRewardedAvailable);
			if(AdMobDecorator.instance.isRewardedAvailable) {
				AnalyticsDecorator.instance.adsCoins();
				AdMobDecorator.instance.onCompleteEvent += onAdsComplete;
				AdMobDecorator.instance.showRewarded();
			}
		}
		
		private void onAdsComplete(bool isRewarded) {
			Console.trace("AdMobRewardedTest::onAdsComplete(): isRewarded=" + isRewarded);
			// The handler is added again on each show, so removing it here stops it from firing
			// for later ads as well.
			AdMobDecorator.instance.onCompleteEvent -= onAdsComplete;
			if(isRewarded) Console.trace("Get Free Coins!");
		}
		
		//==============================================================================
		// OVERRIDED METHODS
		//==============================================================================
		public void Awake() {
			Console.DEBUG = true;
			Console.visible = true;
		}
		
		public void Start() {
			AdMobDecorator.instance.requestInterstitial();
			AdMobDecorator.instance.requestNative();
			AdMobDecorator.instance.requestRewardedVideo();
		}
	}
}
