namespace GoogleMobileAds.Api
{
	#region interface NativeAdType
	public enum NativeAdType
	{
		CustomTemplate
	}
	#endregion
}
