using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IInterstitialClient
    {
        // This handler is called when an ad request has successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // This handler is called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // This handler is called when a interstitial ad has opened.
        event EventHandler<EventArgs> OnAdOpening;

        // This handler is called when a interstitial ad has closed.
        event EventHandler<EventArgs> OnAdClosed;

        // This handler is called when an ad request loaded an ad that will result in the
        // user leaving the application (e.g. Clicking on it)
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Create the interstitial ad with the specified ad unit ID.
        void CreateInterstitialAd(string adUnitId);

        // Send a request to Google for an interstitial ad.
        void LoadAd(AdRequest request);

        // Check if the loaded the ad has loaded.
        bool IsLoaded();

        // Display the interstitial ad on the UI.
        void ShowInterstitial();

        // Destroy the interstitial ad.
        void DestroyInterstitial();
    }
}
