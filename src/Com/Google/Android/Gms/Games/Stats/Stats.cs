/*
 * Declares a player-stats loader that takes an API client and a flag; its result type extends
 * Result, so it carries a status.
 */
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
		// Interfaces
		public interface Stats_LoadPlayerStatsResult : Result
		{
				PlayerStats getPlayerStats();
		}

		public interface Stats
		{
				PendingResult
            <Stats_LoadPlayerStatsResultObject> loadPlayerStats(
            GoogleApiClient arg_GoogleApiClient_1,
            bool arg_bool_2);
		}

}
