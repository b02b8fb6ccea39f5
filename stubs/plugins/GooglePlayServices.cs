// Stand-in for the Google Play services Java types that the game's interfaces name
// (Com/Google/Android/Gms); nothing in them is called.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }

	public class GoogleApiClient { }

	public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats { }

	public class Stats_LoadPlayerStatsResultObject { }
}
