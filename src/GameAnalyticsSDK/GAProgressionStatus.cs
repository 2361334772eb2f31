using Base.Enums;

namespace GameAnalyticsSDK
{
	/// <summary>
	/// Progression status
	/// </summary>
	public enum GAProgressionStatus
	{
		Undefined,
		Start,
		Complete,
		Fail
	}
}
