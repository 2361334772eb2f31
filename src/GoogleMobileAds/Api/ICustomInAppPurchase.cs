/*
 * An in-app purchase exposes its product ID and accepts a PurchaseResolutionType outcome.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
	#region interface ICustomInAppPurchase
	public interface ICustomInAppPurchase
	{
		string ProductId { get; }
		void RecordResolution(PurchaseResolutionType resolution);
	}
	#endregion
}
