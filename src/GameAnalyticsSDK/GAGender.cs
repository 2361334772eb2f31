using Base.Enums;

namespace GameAnalyticsSDK
{
	/// <summary>
	/// Gender user attribute
	/// </summary>
	public enum GAGender
	{
		Undefined,
		male,
		female
	}
}
