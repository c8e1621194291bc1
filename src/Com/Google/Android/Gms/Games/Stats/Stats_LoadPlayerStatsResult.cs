/*
 * Declares a result that carries a status, through Result, plus the loaded PlayerStats.
 */
using UnityEngine;

using Com.Google.Android.Gms.Common.Api; 
using Com.Google.Android.Gms.Games;
using Com.Google.Android.Gms.Games.Stats; 

namespace Com.Google.Android.Gms.Games.Stats{
	public interface Stats_LoadPlayerStatsResult : Result
	{
		PlayerStats getPlayerStats();
	}
}
