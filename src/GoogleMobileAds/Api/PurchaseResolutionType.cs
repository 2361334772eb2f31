namespace GoogleMobileAds.Api
{
	public enum PurchaseResolutionType
	{
		/// <summary>
		///  Indicates that the item purchase failed due to an error.
		/// </summary>
		Failure = 0,
		
		/// <summary>
		/// Indicates that the item purchase succeeded without error.
		/// </summary>
		Success = 1,
		
		/// <summary>
		///  Indicates that the user cancelled the item purchase.
		/// </summary>
		Cancelled = 2,
		
		/// <summary>
		/// Indicates that the item product ID was invalid or not found.
		/// </summary>
		InvalidProduct = 3
		}
}
