using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IBannerClient
    {
        // This handler is called when an ad request has successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // This handler is called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // This handler is called when a banner is ready to take over the screen.
        event EventHandler<EventArgs> OnAdOpening;

        // This handler is called when a banner has returned from an ad.
        event EventHandler<EventArgs> OnAdClosed;

        // This handler is called when an ad request loaded an ad that will result in the
        // user leaving the application (e.g. Clicking on it).
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a BannerView object.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a BannerView object with a custom position.
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        // Sends a request to Google for an ad.
        void LoadAd(AdRequest request);

        // Display the banner on screen.
        void ShowBannerView();

        // Hide the banner from the screen.
        void HideBannerView();

        // Destroy the banner view.
        void DestroyBannerView();
    }
}
