// Stand-in for Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject (Google Play Services binding).
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
	{
		readonly PlayerStats __playerStats;
		readonly Status __status;

		public Stats_LoadPlayerStatsResultObject(PlayerStats playerStats, Status status)
		{
			__playerStats = playerStats;
			__status = status;
		}

		public PlayerStats getPlayerStats()
		{
			return __playerStats;
		}

		public Status getStatus()
		{
			return __status;
		}
	}
}
