/*
 * Wraps Google Mobile Ads in a single, lazily created Unity object that survives scene loads and
 * loads and shows interstitial, native express and rewarded video ads. Each request method builds
 * or fetches an ad object, attaches this class's handlers to its events and starts an asynchronous
 * load, but only on Android or iOS players. The matching show method displays the ad once it has
 * loaded, and the remove methods detach the handlers and drop the reference. For rewarded video,
 * the rewarded handler sets a flag that the closed or left-application handler reports through
 * onCompleteEvent a quarter second later.
 */
using System;
using UnityEngine;

using GoogleMobileAds.Api;

namespace galveLix 
{
	public class AdMobDecorator : MonoBehaviour 
    {

        const string nativeUnitId = "YOUR_NATIVE_AD_UNIT_ID";
        const string interstitialUnitId = "unused";
        const string rewardedUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        
        static AdMobDecorator _instance = null;
		/// <summary>
		/// On first access this creates a new GameObject with this component and marks it
		/// DontDestroyOnLoad, so one set of ad state lives across scene changes. Later reads return
		/// the cached component.
		/// </summary>
		public static AdMobDecorator instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject container = new GameObject("AdMobDecorator");
					_instance = container.AddComponent<AdMobDecorator>();
					DontDestroyOnLoad(container);
				}
				
				return _instance;
			}
		}

        /// <summary>
        /// Receives true if a reward was granted since the last requestRewardedVideo, and false
        /// otherwise. It is raised from rewardedCompleteInvoker after the rewarded ad closes or the
        /// user leaves the app. While it is null, completion is not reported.
        /// </summary>
        public System.Action<bool> onCompleteEvent;

        private BannerView _bannerView;
        private NativeExpressAdView _nativeAdView;
        private InterstitialAd _interstitial;
        private RewardBasedVideoAd _rewardBasedVideo;

        /// <summary>
        /// Set by onRewardBasedVideoRewarded and cleared by requestRewardedVideo and
        /// removeRewardedVideo. Its value is read when the completion callback fires.
        /// </summary>
        private bool _isRewarded = false;
        #region Interstitial callback handlers

        /// <summary>
        /// The interstitial handlers only log and change no state, so callers learn about loading
        /// only by polling isInterstitialAvailable.
        /// </summary>
        private void onInterstitialLoaded(object sender, EventArgs args)
        {
            Console.trace("HandleInterstitialLoaded event received(): " + args.ToString());
        }

        private void onInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Console.error("HandleInterstitialFailedToLoad event received with message: " + args.Message);
        }

        private void onInterstitialOpened(object sender, EventArgs args)
        {
            Console.trace("HandleInterstitialOpened event received");
        }

        private void onInterstitialClosing(object sender, EventArgs args)
        {
            Console.trace("HandleInterstitialClosing event received");
        }

        private void onInterstitialClosed(object sender, EventArgs args)
        {
            Console.trace("HandleInterstitialClosed event received");
        }

        private void onInterstitialLeftApplication(object sender, EventArgs args)
        {
            Console.trace("HandleInterstitialLeftApplication event received");
        }
        #endregion

	    public void requestInterstitial()
		{
            Console.trace("requestInterstitial(): " + interstitialUnitId);

            // Assigns a new InterstitialAd to _interstitial on each call. On other platforms
            // nothing is created, so _interstitial and isInterstitialAvailable keep whatever state
            // they had.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            { 
			    _interstitial = new InterstitialAd(interstitialUnitId);

			    _interstitial.OnAdLoaded += onInterstitialLoaded;
			    _interstitial.OnAdFailedToLoad += onInterstitialFailedToLoad;
			    _interstitial.OnAdOpening += onInterstitialOpened;
			    _interstitial.OnAdClosed += onInterstitialClosed;
			    _interstitial.OnAdLeavingApplication += onInterstitialLeftApplication;

			    // The same test device list is built in requestRewardedVideo and requestNative.
			    // Requests from these devices are served test ads.
			    AdRequest request = new AdRequest.Builder()
				    .AddTestDevice(AdRequest.TestDeviceSimulator)
				    .AddTestDevice("YOUR_TEST_DEVICE_ID_1")
				    .AddTestDevice("YOUR_TEST_DEVICE_ID_2")
				    .AddTestDevice("YOUR_TEST_DEVICE_ID_3")
				    .AddTestDevice("YOUR_TEST_DEVICE_ID_4")
				    .Build();
			    // The load is asynchronous, and its result arrives through onInterstitialLoaded or
			    // onInterstitialFailedToLoad.
			    _interstitial.LoadAd(request);
            }
		}

        #region RewardedVideo callback handlers

        private void onRewardBasedVideoLoaded(object sender, EventArgs args)
        {
            // If the SDK passes failure arguments through the loaded event, this logs the failure
            // message as an error instead of a trace.
            if (args is AdFailedToLoadEventArgs)
            {
                Console.error("HandleRewardBasedVideoLoaded(): " + (args as AdFailedToLoadEventArgs).Message);
            }
            else
            {
                Console.trace("HandleRewardBasedVideoLoaded(): " + args.ToString());
            }
        }

        private void onRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Console.error("HandleRewardBasedVideoFailedToLoad(): " + args.Message);
        }

        private void onRewardBasedVideoOpened(object sender, EventArgs args)
        {
            Console.trace("HandleRewardBasedVideoOpened()");
        }

        private void onRewardBasedVideoStarted(object sender, EventArgs args)
        {
            Console.trace("HandleRewardBasedVideoStarted()");
        }

        /// <summary>
        /// Only the fact that a reward was earned reaches onCompleteEvent. The amount and type are
        /// logged and then discarded.
        /// </summary>
        private void onRewardBasedVideoRewarded(object sender, Reward args)
        {
            string type = args.Type;
            double amount = args.Amount;

            _isRewarded = true;

            Console.warning("HandleRewardBasedVideoRewarded(): " + amount.ToString() + " " + type);
        }

        private void onRewardBasedVideoClosed(object sender, EventArgs args)
        {
            Console.trace("HandleRewardBasedVideoClosed(): " + _isRewarded);

            // Restarts the 0.25 second timer instead of stacking calls. When both the closed and
            // left-application events fire close together, rewardedCompleteInvoker therefore runs
            // once, after the later of the two. An OnAdRewarded that arrives within the delay is
            // still reflected in the reported flag.
            if (IsInvoking("rewardedCompleteInvoker"))
            {
                CancelInvoke("rewardedCompleteInvoker");
            }
            Invoke("rewardedCompleteInvoker", 0.25F);
        }

        /// <summary>
        /// This is called by name through Invoke, so renaming it means updating the strings in both
        /// handlers that schedule it.
        /// </summary>
        void rewardedCompleteInvoker()
        {
            Console.trace("rewardedCompleteInvoker(): " + _isRewarded);

            if (onCompleteEvent != null)
            {
                onCompleteEvent(_isRewarded);
            }            
        }

        /// <summary>
        /// Uses the same debounced completion path as onRewardBasedVideoClosed, so leaving the app
        /// also finishes the rewarded flow.
        /// </summary>
        private void onRewardBasedVideoLeftApplication(object sender, EventArgs args)
        {
            Console.trace("HandleRewardBasedVideoLeftApplication(): " + _isRewarded);

            if (IsInvoking("rewardedCompleteInvoker"))
            {
                CancelInvoke("rewardedCompleteInvoker");
            }
            Invoke("rewardedCompleteInvoker", 0.25F);
        }

        #endregion

        public void requestRewardedVideo()
		{
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            { 
                Console.trace("requestRewardedVideo(): " + rewardedUnitId);

                // RewardBasedVideoAd.Instance is a shared object, so handlers are attached only
                // while _rewardBasedVideo is still null, which avoids duplicate callbacks. Each
                // later call just resets the flag and loads again.
                if (_rewardBasedVideo == null)
                {
			        _rewardBasedVideo = RewardBasedVideoAd.Instance;

			        _rewardBasedVideo.OnAdLoaded += onRewardBasedVideoLoaded;
			        _rewardBasedVideo.OnAdFailedToLoad += onRewardBasedVideoFailedToLoad;
			        _rewardBasedVideo.OnAdOpening += onRewardBasedVideoOpened;
			        _rewardBasedVideo.OnAdStarted += onRewardBasedVideoStarted;
			        _rewardBasedVideo.OnAdRewarded += onRewardBasedVideoRewarded;
			        _rewardBasedVideo.OnAdClosed += onRewardBasedVideoClosed;
			        _rewardBasedVideo.OnAdLeavingApplication += onRewardBasedVideoLeftApplication;
                }

                // Reset before loading so a reward from an earlier showing is not reported for the
                // next one.
                _isRewarded = false;
			
			    AdRequest request = new AdRequest.Builder()
				    .AddTestDevice(AdRequest.TestDeviceSimulator)
				    .AddTestDevice("YOUR_TEST_DEVICE_ID_1")
				    .AddTestDevice("YOUR_TEST_DEVICE_ID_2")
				    .AddTestDevice("YOUR_TEST_DEVICE_ID_3")
				    .AddTestDevice("YOUR_TEST_DEVICE_ID_4")
				    .Build();

			    // Unlike the other ad types, the unit id is supplied at load time rather than at
			    // construction.
			    _rewardBasedVideo.LoadAd(request, rewardedUnitId);
            }
        }

		#region public api

        public bool isInterstitialAvailable
        {
            get
            {
                // True only after a request on Android or iOS has finished loading.
                return (_interstitial != null && _interstitial.IsLoaded());
            }
        }

        public bool isNativeAvailable
        {
            get
            {
                // Reports only that a native view exists, not that it has loaded. Failed loads
                // clear it through removeNative, which turns this false.
                return !(_nativeAdView == null);
            }
        }

        public bool isRewardedAvailable
        {
            get
            {
                return (_rewardBasedVideo != null && _rewardBasedVideo.IsLoaded());
            }
        }

        public void showRewarded()
        {
            // Does nothing while the ad is still loading, and in that case onCompleteEvent is not
            // raised.
            if (_rewardBasedVideo.IsLoaded())
            {
                _rewardBasedVideo.Show();
            }
        }

        public void showInterstitial()
        {
            if (_interstitial.IsLoaded())
            {
                _interstitial.Show();
            }
        }
        #endregion
        #region NativeExpress callback handlers

        private void onNativeAdLoaded(object sender, EventArgs args)
        {
            // Failure arguments arriving through the loaded event also tear the view down, the
            // same as onNativeAdFailedToLoad.
            if (args is AdFailedToLoadEventArgs)
            {
                Console.error("onNativeAdLoaded(): " + (args as AdFailedToLoadEventArgs).Message);
                removeNative();
            }
            else
            {
                Console.trace("onNativeAdLoaded(): " + args.ToString());
            }
        }

        private void onNativeAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Console.error("HandleOnAdFailedToLoad(): " + args.Message);
            // Destroying the view on failure sets isNativeAvailable to false, so a caller can
            // request again.
            removeNative();
        }

        private void onNativeAdOpening(object sender, EventArgs args)
        {
            Console.trace("HandleOnAdOpening event received.");
        }

        private void onNativeAdClosed(object sender, EventArgs args)
        {
            Console.trace("HandleOnAdClosed event received.");
        }

        private void onNativeAdLeavingApplication(object sender, EventArgs args)
        {
            Console.trace("HandleOnAdLeavingApplication event received.");
        }


        #endregion

		public void requestNative()
		{
            Console.trace("requestNative(): " + nativeUnitId);

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            { 
                Console.trace("Screen.height = " + Screen.height);
                Console.trace("Screen.width = " + Screen.width);
                Console.trace("dpi = " + Screen.dpi);

                // This default size is used when Screen.dpi reports 0, meaning the density is
                // unknown.
                float width  = 280F;
                float height = 320F;

                Console.trace("x1 dp size  = " + width + "x" + height);

                if (Screen.dpi > 0)
                {
                    // Converts the screen height from pixels to density-independent units on the
                    // 160 dpi baseline and clamps the result to 320 through 1280. That value
                    // becomes the ad height, and the width is 0.875 of it. Example: a 1920 px
                    // screen at 480 dpi gives 1920 / 3 = 640, so the ad is 560x640.
                    float unit = Screen.height / (Screen.dpi / 160F);

                    unit = Mathf.Clamp(unit, 320, 1280);

                    height = unit;
                    width  = unit * 0.875F;
                }

                Console.trace("scaled dp size  = " + (int)width + "x" + (int)height);


                // The view is anchored at the top-left, and its size is truncated to whole units.
                _nativeAdView = new NativeExpressAdView(nativeUnitId,
                        new AdSize((int)width, (int)height),
                        AdPosition.TopLeft);

                _nativeAdView.OnAdLoaded += onNativeAdLoaded;
			    _nativeAdView.OnAdFailedToLoad += onNativeAdFailedToLoad;
			    _nativeAdView.OnAdOpening += onNativeAdOpening;
			    _nativeAdView.OnAdClosed += onNativeAdClosed;
			    _nativeAdView.OnAdLeavingApplication += onNativeAdLeavingApplication;

			    AdRequest request = new AdRequest.Builder()
				    .AddTestDevice(AdRequest.TestDeviceSimulator)
				    .AddTestDevice("YOUR_TEST_DEVICE_ID_1")
				    .AddTestDevice("YOUR_TEST_DEVICE_ID_2")
				    .AddTestDevice("YOUR_TEST_DEVICE_ID_3")
				    .AddTestDevice("YOUR_TEST_DEVICE_ID_4")
				    .Build();

                // The view is hidden before loading, so the ad appears only when showNative is
                // called.
                _nativeAdView.Hide();
                _nativeAdView.LoadAd(request);
            }
        }

        public void showNative()
        {
            Console.trace("showNative()");

            if (_nativeAdView != null)
            {
                _nativeAdView.Show();
            }
        }

        /// <summary>
        /// Handlers are detached before Destroy so the released ad cannot call back into this
        /// object. This expects an interstitial to have been requested first.
        /// </summary>
        public void removeInterstitial()
        {
            _interstitial.OnAdLoaded -= onInterstitialLoaded;
            _interstitial.OnAdFailedToLoad -= onInterstitialFailedToLoad;
            _interstitial.OnAdOpening -= onInterstitialOpened;
            _interstitial.OnAdClosed -= onInterstitialClosed;
            _interstitial.OnAdLeavingApplication -= onInterstitialLeftApplication;

            _interstitial.Destroy();
            _interstitial = null;
        }

		public void removeNative()
		{
			// Does nothing when no native view exists. Both load-failure handlers also call this
			// method.
			if (_nativeAdView != null)
			{
				_nativeAdView.OnAdLoaded 			-= onNativeAdLoaded;
                _nativeAdView.OnAdFailedToLoad 		-= onNativeAdFailedToLoad;
                _nativeAdView.OnAdOpening 			-= onNativeAdOpening;
                _nativeAdView.OnAdClosed 			-= onNativeAdClosed;
                _nativeAdView.OnAdLeavingApplication -= onNativeAdLeavingApplication;

				_nativeAdView.Destroy();
		        _nativeAdView = null;
			}
		}

        /// <summary>
        /// Detaches the handlers and forgets the shared instance without destroying it, so the next
        /// requestRewardedVideo attaches them again. This expects a prior requestRewardedVideo on
        /// Android or iOS.
        /// </summary>
        public void removeRewardedVideo()
        {
            _rewardBasedVideo.OnAdLoaded -= onRewardBasedVideoLoaded;
            _rewardBasedVideo.OnAdFailedToLoad -= onRewardBasedVideoFailedToLoad;
            _rewardBasedVideo.OnAdOpening -= onRewardBasedVideoOpened;
            _rewardBasedVideo.OnAdStarted -= onRewardBasedVideoStarted;
            _rewardBasedVideo.OnAdRewarded -= onRewardBasedVideoRewarded;
            _rewardBasedVideo.OnAdClosed -= onRewardBasedVideoClosed;
            _rewardBasedVideo.OnAdLeavingApplication -= onRewardBasedVideoLeftApplication;

            _rewardBasedVideo = null;
            _isRewarded = false;
        }
    }
}
