/*
 * Reports the total star count to a leaderboard only when it matches a known leaderboard, is not
 * below the last stored report, and does not exceed the level count. The stored value per key is
 * set to 0 on first use. It is overwritten with the score when the report callback runs.
 */
using System;
using UnityEngine;
using static PriveLio.Context;
using Debugger = PriveLio.Diagnostics.Debugger;

public class LeaderboardReporter
{

	public LeaderboardReporter()
	{
	}

	public void ReportAllLeaderboard ()
	{
	}
	
	public void ReportLevelLeaderboard (string appleAchievementKey, string parameter)
	{
		string dataKey = string.Format("key.achievement.done.{0}", appleAchievementKey);
		
		if (!PlayerPrefsHelper.HasKey(dataKey))
		{
			PlayerPrefsHelper.intValue[dataKey] = 0;
		}

		// The id is lowercased before comparing, so a key with any capital letter never matches.
		int achievementIndex = Array.FindIndex(SocialPlatformBase.leaderboards
		                                       , (SocialPlatformContext.SeLeaderboard item) => {
			return item.id.ToLower().Equals(appleAchievementKey);
		});
		
		if(achievementIndex < 0)
		{
			Debugger.Assert(false, "can't find achievement");
			return;
		}
		int score = DataContainer<Data.Root>.Data.GetTotalStarCount();

		//리포트 값은 항상 최고 점수여야한다
		if (score < PlayerPrefsHelper.intValue [dataKey])
			return;	//갱신이 안됨

		int totalLevelCount = 0;
		// Only levels in packages listed on the package scene count toward the upper bound.
		for (int i = 0; i < DataContainer<Data.Root>.Data.packageArray.Length; ++i)
		{
			if (DataContainer<Data.Root>.Data.packageArray [i].listedOnPackageScene == false)
				continue;

			totalLevelCount += DataContainer<Data.Root>.Data.packageArray[i].levelArray.Length;
		}

		if (score > totalLevelCount)
		{
			Debugger.Assert (false, "invalid score report. score : " + score + ", limit : " + totalLevelCount);
			return;
		}

		UberDebug.LogChannelInDebug ("LEADERBOARD", appleAchievementKey + ":" + score);

		// The stored best is written inside the callback, so it changes only once the report call
		// invokes it.
		PriveLio.SocialInfoReporter.ReportScore (score, SocialPlatformBase.GetSocialKey (appleAchievementKey), (bool success) =>
		                                             {
			PlayerPrefsHelper.intValue [dataKey] = (score);
		});
	}
}
