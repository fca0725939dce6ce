/*
 * Declares a stats interface whose loadPlayerStats takes a GoogleApiClient and a bool and returns
 * a PendingResult, and a result interface that extends Result with getPlayerStats.
 */
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;
namespace Com.Google.Android.Gms.Games.Stats {
	public interface Stats {
		global::Com.Google.Android.Gms.Common.Api.PendingResult<global::Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject> loadPlayerStats(global::Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}

	/// <summary>
	/// As a Result it also carries getStatus, so a caller can check the status before reading the
	/// player stats.
	/// </summary>
	public interface Stats_LoadPlayerStatsResult : global::Com.Google.Android.Gms.Common.Api.Result {
		PlayerStats getPlayerStats();
	}

}
