using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    internal interface ICustomNativeTemplateClient
    {
        // Get the ad's template id.
        string GetTemplateId();

        // Get a byte stream for an image asset.
        byte[] GetImageByteArray(string key);

        // Returns list of available asset names.
        List<string> GetAvailableAssetNames();

        // Get text asset.
        string GetText(string key);

        // Notify the client ad a click registered on an asset.
        // This will trigger ad behavior, such as a screen-
        // transition or opening a URL.
        void PerformClick(string assetName);

        // Records an impression to the native ad.
        void RecordImpression();
    }
}
