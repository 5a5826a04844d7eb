/*
 * Loads achievement and leaderboard ids from privelio.social.txt under Application.dataPath. It
 * maps a logical id to its iOS or Android key.
 */
using System;
using System.IO;
using UnityEngine;

public class SocialPlatformContext
{
	public SeAchievementDescription[] achievements;
	public SeLeaderboard[] leaderboards;

	public class SeAchievementDescription
	{
		public string id;
		public string androidKey;
		public string iosKey;
	}

	public class SeLeaderboard
	{
		public string id;
		public string androidKey;
		public string iosKey;
	}

	public SocialPlatformContext()
	{
		var catalogue = JsonFx.Json.JsonReader.Deserialize<Catalogue>(File.ReadAllText(Application.dataPath + "/Data/text/privelio.social.txt"));
		achievements = catalogue.achievements;
		leaderboards = catalogue.leaderboards;
	}

	public string GetSocialKey(string key)
	{
		// Matching ignores case, and achievements are searched before leaderboards, so an id
		// present in both returns the achievement key.
		var achievement = Array.Find(achievements, (SeAchievementDescription item) => item.id.ToLower() == key.ToLower());
		if (achievement != null)
			return DefineHelper.IsIOSDevice ? achievement.iosKey : achievement.androidKey;

		var leaderboard = Array.Find(leaderboards, (SeLeaderboard item) => item.id.ToLower() == key.ToLower());
		if (leaderboard != null)
			return DefineHelper.IsIOSDevice ? leaderboard.iosKey : leaderboard.androidKey;

		// An id found in neither list is returned unchanged.
		return key;
	}

	class Catalogue
	{
		public SeAchievementDescription[] achievements;
		public SeLeaderboard[] leaderboards;
	}
}
