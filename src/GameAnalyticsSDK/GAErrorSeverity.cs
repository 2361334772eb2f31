using Base.Enums;

namespace GameAnalyticsSDK
{
	/// <summary>
	/// Different severity of error, used when adding "Design error events" (see GA.NewErrorEvent)
	/// </summary>
	public enum GAErrorSeverity
	{
		Undefined,
		Debug,
		Info,
		Warning,
		Error,
		Critical
	};
}
