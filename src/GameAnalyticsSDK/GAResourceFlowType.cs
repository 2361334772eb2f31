using Base.Enums;

namespace GameAnalyticsSDK
{
	/// <summary>
	/// Resource flow type, If source, you have to specify the amount.
	/// </summary>
	public enum GAResourceFlowType
	{
		Undefined,
		Source,
		Sink
	};
}
