/*
 * Reports achievement progress to the social platform as a percentage. Progress comes either from
 * the player's total star count or from the number of cleared packages listed on the package
 * scene. Both report methods share one flow: find the achievement, parse the target count from
 * parameter, compute progress, and report only when it beats the value stored under
 * key.achievement.done.<key>. That stored value is normally written back only when the platform
 * confirms the report. Reaching the target instead stores 101 at once.
 */
using System;
using UnityEngine;
using static PriveLio.Context;
using Debugger = PriveLio.Diagnostics.Debugger;

public class AchievementReporter {

	public AchievementReporter()
	{
	}

	public void ReportAllAchievement ()
	{
	}
	
	public void ReportLevelClearance (string appleAchievementKey, string parameter)
	{
		string dataKey = string.Format("key.achievement.done.{0}", appleAchievementKey);

		// Starting at 0 means any positive progress counts as new on the first report.
		if (!PlayerPrefsHelper.HasKey(dataKey))
		{
			PlayerPrefsHelper.floatValue[dataKey] = 0;
		}

		int achievementIndex = Array.FindIndex(SocialPlatformBase.achievements
		                                       , (SocialPlatformContext.SeAchievementDescription item) => {
			return item.id.ToLower().Equals(appleAchievementKey);
		});

		if(achievementIndex < 0)
		{
			Debugger.Assert(false, "can't find achievement");
			return;
		}
		int maxCount = 0;
		if(int.TryParse(parameter, out maxCount) == false)
		{
			Debugger.Assert(false, "achievement.parameter error!");
			return;
		}
		int totalStarCount = DataContainer<Data.Root>.Data.GetTotalStarCount();
		// Example: 30 stars toward a target of 120 gives 30 / 120 * 100 = 25.0. A target of 0
		// gives infinity or NaN, and the >= check below then turns it into 100.
		float progress = (float)totalStarCount / (float)maxCount * 100.0f;

		//가끔 심플리시티 제외 모든 팩에서 슬롯 업적이 동시달성되는 이슈 대응용;
		if (progress <= PlayerPrefsHelper.floatValue [dataKey])
			return;

		// 101 is stored before reporting. From then on every progress value, which is at most 100,
		// fails the <= check above, so this achievement is never reported again, even if this
		// report fails.
		if (totalStarCount >= maxCount)
		{
			PlayerPrefsHelper.floatValue [dataKey] = 101;
			progress = 100.0f;
		}

		if (progress < 0.000001f)
			return;

		UberDebug.LogChannel ("ACHIEVEMENT", appleAchievementKey + ":" + progress);

		// The stored value moves only on a confirmed report, so a failed partial report is sent
		// again on the next call with the same or higher progress.
		PriveLio.SocialInfoReporter.ReportProgress (progress, SocialPlatformBase.GetSocialKey (appleAchievementKey), (bool success) =>
		                                             {
			if (success)
				PlayerPrefsHelper.floatValue [dataKey] = progress;
		});
	}

	public void ReportPackageClearance(string appleAchievementKey, string parameter)
	{
		string dataKey = string.Format("key.achievement.done.{0}", appleAchievementKey);

		if (!PlayerPrefsHelper.HasKey (dataKey))
		{
			PlayerPrefsHelper.floatValue[dataKey] = 0;
		}

		int achievementIndex = Array.FindIndex(SocialPlatformBase.achievements
		                                       , (SocialPlatformContext.SeAchievementDescription item) => {
			return item.id.ToLower().Equals(appleAchievementKey);
		});
		
		if(achievementIndex < 0)
		{
			Debugger.Assert(false, "can't find achievement");
			return;
		}
		int maxCount = 0;
		if(int.TryParse(parameter, out maxCount) == false)
		{
			Debugger.Assert(false, "achievement.parameter error!");
			return;
		}
		int clearPackageCount = 0;

		// Only packages listed on the package scene count, so hidden packages never advance this
		// achievement.
		for (int i = 0 ; i < DataContainer<Data.Root>.Data.packageArray.Length ; ++i)
		{
			if (false == DataContainer<Data.Root>.Data.packageArray[i].listedOnPackageScene)
				continue;

			if (false == DataContainer<Data.Root>.Data.packageArray [i].record.isCleared)
				continue;

			clearPackageCount++;
		}

		float progress = (float)clearPackageCount / (float)maxCount * 100.0f;

		//가끔 심플리시티 제외 모든 팩에서 슬롯 업적이 동시달성되는 이슈 대응용;
		if (progress <= PlayerPrefsHelper.floatValue [dataKey])
			return;

		if (clearPackageCount >= maxCount)
		{
			PlayerPrefsHelper.floatValue [dataKey] = 101;
			progress = 100.0f;
		}

		if (progress < 0.000001f)
			return;

		UberDebug.LogChannel ("ACHIEVEMENT", appleAchievementKey + ":" + progress);

		PriveLio.SocialInfoReporter.ReportProgress (progress, SocialPlatformBase.GetSocialKey (appleAchievementKey), (bool success) =>
		                                             {
			if (success)
				PlayerPrefsHelper.floatValue [dataKey] = progress;
		});
	}

}
