// Stand-in for the Google Play Games Android bindings (Com.Google.Android.Gms.*): the four wrapper types that
// src/Com names. Nothing calls into them; Google Play services are not available here.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}

	public class GoogleApiClient
	{
	}

	public class PendingResult<R>
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject
	{
	}
}
