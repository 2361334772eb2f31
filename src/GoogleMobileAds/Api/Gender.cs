namespace GoogleMobileAds.Api
{
	#region interface Gender
	public enum Gender
	{
		Unknown = 0,
		Male = 1,
		Female = 2
	}
	#endregion
}
