/*
 * Tracks a reward streak in player prefs. Claiming day n stores the claim time in ticks under a
 * key built from n, and the last day is the highest day from limit down that has a key. A reward
 * is due when nothing is claimed yet, or when 24 hours have passed since the last claim and the
 * streak is unfinished or repeats. Claiming day 1 first clears every day key.
 */
using System;

namespace PriveLio
{
	public static class DailyReward
	{
		public enum TIME_TYPE
		{
			HOUR_24,
		}

		const string KEY_FORMAT = "PriveLioDailyReward{0}";

		public static bool isRepeatDailyReward;
		public static bool isProgressive;
		public static TIME_TYPE timeType = TIME_TYPE.HOUR_24;
		public static int limit = 7;

		public static bool HasRecivedReward(int day)
		{
			return PlayerPrefsHelper.HasKey(string.Format(KEY_FORMAT, day));
		}

		public static bool IsRewardDay()
		{
			int last = GetLastDay();
			if (last == 0)
				return true;

			if (DateTime.Now - GetReceivedTime(last) < TimeSpan.FromHours(24))
				return false;

			// With limit 7, a player whose last claim was day 7 gets nothing more unless rewards
			// repeat.
			return last < limit || isRepeatDailyReward;
		}

		public static int GetRewardDay()
		{
			// For example, with the last claim on day 3, the next day is 4. If progressive mode is
			// on and the gap is 48 hours or more, the streak restarts at 1.
			return IsRestart() ? 1 : GetLastDay() + 1;
		}

		public static void MarkTodayReward()
		{
			int day = GetRewardDay();
			if (day == 1)
			{
				for (int i = 1; i <= limit; ++i)
					PlayerPrefsHelper.RemoveKey(string.Format(KEY_FORMAT, i));
			}

			// Ticks are stored as a string and read back with long.Parse in GetReceivedTime.
			PlayerPrefsHelper.strValue[string.Format(KEY_FORMAT, day)] = DateTime.Now.Ticks.ToString();
		}

		static bool IsRestart()
		{
			int last = GetLastDay();
			if (last == 0 || last >= limit)
				return true;

			return isProgressive && DateTime.Now - GetReceivedTime(last) >= TimeSpan.FromHours(48);
		}

		static int GetLastDay()
		{
			for (int i = limit; i >= 1; --i)
			{
				if (PlayerPrefsHelper.HasKey(string.Format(KEY_FORMAT, i)))
					return i;
			}
			return 0;
		}

		static DateTime GetReceivedTime(int day)
		{
			return new DateTime(long.Parse(PlayerPrefsHelper.strValue[string.Format(KEY_FORMAT, day)]));
		}
	}
}
