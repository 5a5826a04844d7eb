/*
 * Holds one shared instance of each local data helper as static fields created with the class, so
 * every caller works on the same state. Attendance wraps DailyReward for the seven-day reward
 * popup. NextPlayLevel remembers the level to resume by saving it to PlayerPrefsHelper as one
 * '#'-joined string and reading it back.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using PriveLio;
using PriveLio.Diagnostics;

public static class LocalDataCenter
{
	public static LocalizationByUI localizationByUI = new LocalizationByUI();
	public static LocalizationGeneral localizationGeneral = new LocalizationGeneral();
	public static Attendance attendance = new Attendance();
	public static DailyPuzzle dailyPuzzle = new DailyPuzzle();
	public static NextPlayLevel nextPlayLevel = new NextPlayLevel();
	public static PackageUnlocker packageUnlocker = new PackageUnlocker();
	public static LevelUnlocker levelUnlocker = new LevelUnlocker();
	public static KeepAssertPoint assertPoint = new KeepAssertPoint ();
	public static TutorialManager tutorialManager = new TutorialManager();
	public static RealtimeDB realtimeDB = new RealtimeDB();
	public static FacebookAuthWithFirebase facebookAuthWithFirebase = new FacebookAuthWithFirebase();
	public static AFLogSender afLogSender = new AFLogSender ();
	public static NotifyByMark notifyByMark = new NotifyByMark ();
	public static AchievementReporter achievementReporter = new AchievementReporter ();
	public static LeaderboardReporter leaderboardReporter = new LeaderboardReporter ();
	public static FunnelAnalytics funnelAnalytics = new FunnelAnalytics();

	public class Attendance
	{
		public int willBeReceived = -1;
		/// <summary>
		/// Configures DailyReward's static settings: a limit of REWARD_DAY_COUNT days on a 24-hour
		/// timer, with the repeat and progressive options off.
		/// </summary>
		public void Initialize()
		{
			DailyReward.isRepeatDailyReward = false;
			DailyReward.isProgressive = false;
			DailyReward.timeType = DailyReward.TIME_TYPE.HOUR_24;
			DailyReward.limit = SevenDayRewardPopupHandler.REWARD_DAY_COUNT;
		}
		/// <summary>
		/// When today is not a reward day, returns false and leaves today at 0. Otherwise it marks
		/// today's reward and sends the day event for the day number it got.
		/// </summary>
		public bool Visit(out int today)
		{
			today = 0;
			bool ret = DailyReward.IsRewardDay();
			Debugger.Log("Attendance.Visit:"+ret);
			if (ret) {
				today = DailyReward.GetRewardDay();
				DailyReward.MarkTodayReward ();
				AFLogSender.SendDayEvent (today);
			}

			return ret;
		}
		public bool HasRecivedReward(int day)	//0-index
		{
			return DailyReward.HasRecivedReward (day);
		}

		public int GetNextDay()
		{
			int next = -1;

			// Scans from the last day down and returns one past the highest PriveLioDailyReward
			// key stored; keys 1 to 3 give 4, and no stored key gives -1.
			for (int i = SevenDayRewardPopupHandler.REWARD_DAY_COUNT; i >= 1; i--) {
				string key = "PriveLioDailyReward" + i;
				if (PlayerPrefsHelper.HasKey (key)) {
					next = i + 1;
					break;
				}
			}

			return next;
		}
	}

	public class NextPlayLevel
	{
		public bool isExist = false;
		public string packageName;
		public int levelIndex = 0;

		public void SetNextLevel(bool enable, Data.Package package, Data.Level level)
		{
			if (enable == false) {
				isExist = false;
				packageName = "empty";
				levelIndex = 0;
				Save ();
				return;
			}

			isExist = true;
			packageName = package.packageName;
			levelIndex = level.levelIndex;
			Save ();
		}

		public void Save()
		{
			string STRVALUE_KEY_PLAY = "key.nextplaylevel";
			// Stored as, for example, "True#PackA#3", and Load splits on '#' in the same order.
			PlayerPrefsHelper.strValue [STRVALUE_KEY_PLAY] = string.Format ("{0}#{1}#{2}",isExist, packageName, levelIndex);
		}
		/// <summary>
		/// Overwrites this instance's fields from storage and returns it. It returns null when
		/// nothing is saved or a field fails to parse, and fields read before the failure keep
		/// their new values.
		/// </summary>
		public LocalDataCenter.NextPlayLevel Load()
		{
			string STRVALUE_KEY_PLAY = "key.nextplaylevel";
			if (PlayerPrefsHelper.HasKey (STRVALUE_KEY_PLAY) == false)
				return null;

			string valueFetch = PlayerPrefsHelper.strValue [STRVALUE_KEY_PLAY];
			string[] tokens = valueFetch.Split ('#');
			if (bool.TryParse(tokens[0], out isExist) == false) {
				Debugger.Assert (false, "nextlevel.parse.failed.bool");
				return null;
			}

			packageName = tokens[1];

			if (int.TryParse (tokens [2], out levelIndex) == false) {
				Debugger.Assert (false, "nextlevel.parse.failed.int");
				return null;
			}

			return this;
		}
	}
}
