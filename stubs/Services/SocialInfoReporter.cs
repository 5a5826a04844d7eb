// Stand-in for PriveLio.SocialInfoReporter (social platform: achievements and leaderboards): reports succeed and go to the log.
using System;
using UnityEngine;

namespace PriveLio
{
	public static class SocialInfoReporter
	{
		public static void ReportProgress(double progress, string achievementId, Action<bool> callback)
		{
			Debug.Log("[Social] achievement " + achievementId + " progress " + progress);
			callback(true);
		}

		public static void ReportScore(long score, string leaderboardId, Action<bool> callback)
		{
			Debug.Log("[Social] leaderboard " + leaderboardId + " score " + score);
			callback(true);
		}
	}
}
