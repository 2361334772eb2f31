// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): every request loads at once, Show opens and
// closes the ad, and a rewarded video rewards. The enums and interfaces already in src/GoogleMobileAds are reused.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public AdSize(int width, int height)
		{
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	/// <summary>
	/// What the stand-in ads share (not an SDK type): the five events, a load that always succeeds at once,
	/// and, for a full-screen ad, a show that opens and closes it and uses the load up.
	/// </summary>
	public abstract class StandInAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		protected string adUnitId;
		protected bool loaded;

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		protected void showFullScreen(Action whileOpen)
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("[Ads] showing " + GetType().Name + " " + adUnitId);
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			if (whileOpen != null) whileOpen();
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}

	/// <summary>The game only declares a banner field; nothing creates one.</summary>
	public class BannerView
	{
	}

	/// <summary>A view on the screen; there is no screen, so Show only prints and Hide does nothing.</summary>
	public class NativeExpressAdView : StandInAd
	{
		public NativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
		}

		public void Show()
		{
			Debug.Log("[Ads] " + GetType().Name + " " + adUnitId + " visible");
		}

		public void Hide()
		{
		}

		public void Destroy()
		{
			loaded = false;
		}
	}

	public class InterstitialAd : StandInAd
	{
		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void Show()
		{
			showFullScreen(null);
		}

		public void Destroy()
		{
			loaded = false;
		}
	}

	public class RewardBasedVideoAd : StandInAd
	{
		private static RewardBasedVideoAd instance;

		public static RewardBasedVideoAd Instance
		{
			get
			{
				if (instance == null) instance = new RewardBasedVideoAd();
				return instance;
			}
		}

		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;

		private RewardBasedVideoAd()
		{
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			this.adUnitId = adUnitId;
			LoadAd(request);
		}

		public void Show()
		{
			showFullScreen(delegate
			{
				if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
				if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 });
			});
		}
	}
}
