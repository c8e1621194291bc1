/*
 * Declares the player-stats API: loadPlayerStats takes an API client and a flag and returns a
 * pending result that carries the loaded stats.
 */
using UnityEngine;


using Com.Google.Android.Gms.Common.Api; 
using Com.Google.Android.Gms.Games.Stats; 

namespace Com.Google.Android.Gms.Games.Stats{
	public interface Stats
	{
		Com.Google.Android.Gms.Common.Api.PendingResult<Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}
}
