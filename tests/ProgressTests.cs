/*
 * Tests the progress services reached through LocalDataCenter: package and level unlocking,
 * achievement and leaderboard reporting, one-time funnel events, new-content marks, daily
 * attendance with its local push, purchase restore, and table lookup for localizable labels. xUnit
 * builds a new instance for every test, so each test gets its own prefs file, freshly loaded game
 * data, new contexts with StubBilling, and a log list filled from Unity's log event. Tests then
 * assert on stored values and on the exact log lines. The Clear helper stands in for clearing one
 * level and reruns both package passes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PriveLio;
using PriveLio.Store;
using TMPro;
using UnityEngine;
using Xunit;

public class ProgressTests : IDisposable
{
	/// <summary>
	/// A new file name per instance, so each test reads and writes its own prefs file.
	/// </summary>
	string prefsPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
	/// <summary>
	/// Collects each message raised on Application.logMessageReceived while the test runs, so tests
	/// can check the [Social] and analytics lines.
	/// </summary>
	List<string> log = new List<string>();

	public ProgressTests()
	{
		Engine.Reset();
		// Prefs storage is pointed at this test's file before the reload below reads it, so these
		// two lines must stay in this order.
		Environment.SetEnvironmentVariable("STRINGART_PREFS", prefsPath);
		PlayerPrefs.Reload();
		// Data is loaded after the prefs reload, so its records start from this test's empty
		// prefs.
		DataContainer<Data.Root>.Load();
		PriveLio.Context.UncleBill = new UncleBillContext();
		PriveLio.Context.SocialPlatformBase = new SocialPlatformContext();
		PriveLio.Context.UncleBill.Initialize(new StubBilling());
		// The flag is static: tests that need a granted purchase set it to true themselves, and
		// Dispose sets it back.
		StubBilling.pay = false;
		Application.logMessageReceived += OnLog;
	}

	public void Dispose()
	{
		// The log event is static, so without this it would keep calling OnLog on this finished
		// instance.
		Application.logMessageReceived -= OnLog;
		StubBilling.pay = false;
		File.Delete(prefsPath);
	}

	void OnLog(string message, string stack, LogType type)
	{
		log.Add(message);
	}

	static Data.Package Package(string name)
	{
		return DataContainer<Data.Root>.Data.FindPackage(name);
	}

	static void Clear(string package, int levelIndex)
	{
		// The record is saved first. The clear-status pass then runs before the locking pass, so
		// locking can see a package that has just become cleared.
		var level = DataContainer<Data.Root>.Data.FindLevel(package, levelIndex);
		level.record.isCleared = true;
		level.SaveContext();
		LocalDataCenter.packageUnlocker.UpdatePackageClearStatus();
		LocalDataCenter.packageUnlocker.UpdatePackageLockingStatus();
	}

	[Fact]
	public void PackageUnlockerMarksAPackageClearedAndUnlocksTheNextByStarsOnceItIs()
	{
		// Spruce needs both of its levels: clearing index 0 alone leaves the package uncleared.
		Clear("Spruce", 0);
		Assert.False(Package("Spruce").record.isCleared);

		Clear("Spruce", 1);
		Assert.True(Package("Spruce").record.isCleared);
		// A cleared Spruce is not enough for Cedar here; clearing Oak 0 below supplies the missing
		// stars.
		Assert.True(Package("Cedar").record.isLocked);
		Clear("Oak", 0);
		Assert.False(Package("Cedar").record.isLocked);
		// Reloading prefs and then data checks that the cleared flag was written to the prefs
		// file, not only kept in memory.
		PlayerPrefs.Reload();
		Assert.True(DataContainer<Data.Root>.Load().FindPackage("Spruce").record.isCleared);
	}

	[Fact]
	public void PackageUnlockerUnlocksByThePreviousPackageAloneWhenNoStarsAreAsked()
	{
		// With no stars required, only Spruce's clear status decides Cedar's lock: one cleared
		// level keeps it locked, and two unlock it.
		Package("Cedar").unlockCondition.starCount = 0;
		Clear("Spruce", 0);
		Assert.True(Package("Cedar").record.isLocked);
		Clear("Spruce", 1);
		Assert.False(Package("Cedar").record.isLocked);
	}

	[Fact]
	public void RestoreIntoAnEmptyWalletBringsBackThePaidPackage()
	{
		StubBilling.pay = true;
		// The purchase goes straight to the billing method with an empty callback, so the Wallet
		// holds nothing until the restore.
		PriveLio.Context.UncleBill.billingMethod.Purchase("cedarpackage", false, receipt => { });
		bool? result = null;

		// result is checked right after this call, so the callback is expected to run before
		// ProcessRestoreAllPurchases returns.
		StoreService.ProcessRestoreAllPurchases(success => result = success);

		Assert.True(result);
		Assert.NotNull(Wallet.Get("cedarpackage"));
	}

	[Fact]
	public void LevelUnlockerOpensTheFirstLevelOfEachListedPackage()
	{
		var oak = DataContainer<Data.Root>.Data.FindLevel("Oak", 0);
		// Oak 0 is relocked by hand so the pass has to reopen it. Oak 1 and DailyEasy 0 must stay
		// locked.
		oak.record.isLocked = true;
		LocalDataCenter.levelUnlocker.UpdateLevelLockingStatus();

		Assert.False(oak.record.isLocked);
		Assert.True(DataContainer<Data.Root>.Data.FindLevel("Oak", 1).record.isLocked);
		Assert.True(DataContainer<Data.Root>.Data.FindLevel("DailyEasy", 0).record.isLocked);
	}

	[Fact]
	public void AchievementReportsProgressOnlyWhenHigherAndStoresIt()
	{
		const string key = "key.achievement.done.stars_10";
		Clear("Oak", 0);
		// With one cleared level the progress is 10, stored as a float under the done key.
		LocalDataCenter.achievementReporter.ReportLevelClearance("stars_10", "10");
		Assert.Equal(10f, PlayerPrefsHelper.floatValue[key]);
		Assert.Contains("[Social] achievement CgkIstringart_stars10 progress 10", log);

		log.Clear();
		// The same progress reported again must not log a [Social] line.
		LocalDataCenter.achievementReporter.ReportLevelClearance("stars_10", "10");
		Assert.DoesNotContain(log, line => line.StartsWith("[Social]"));

		Clear("Oak", 1);
		// A second cleared level raises the progress to 20, so this report goes through and is
		// stored.
		LocalDataCenter.achievementReporter.ReportLevelClearance("stars_10", "10");
		Assert.Equal(20f, PlayerPrefsHelper.floatValue[key]);
	}

	[Fact]
	public void LeaderboardKeepsOnlyTheBestScoreWithinTheLevelCount()
	{
		const string key = "key.achievement.done.total_stars";
		Clear("Oak", 0);
		Clear("Oak", 1);
		LocalDataCenter.leaderboardReporter.ReportLevelLeaderboard("total_stars", null);
		Assert.Equal(2, PlayerPrefsHelper.intValue[key]);

		// A stored best of 3 is above the current score of 2, so the report must leave 3 in place
		// and log nothing.
		PlayerPrefsHelper.intValue[key] = 3;
		log.Clear();
		LocalDataCenter.leaderboardReporter.ReportLevelLeaderboard("total_stars", null);
		Assert.Equal(3, PlayerPrefsHelper.intValue[key]);
		Assert.DoesNotContain(log, line => line.StartsWith("[Social]"));
	}

	[Fact]
	public void FunnelAnalyticsLogsAnEventOnlyOnce()
	{
		LocalDataCenter.funnelAnalytics.LogEvent("key.retentionEstimate.cleartutorial");
		// The second call with the same key must add no further log line.
		LocalDataCenter.funnelAnalytics.LogEvent("key.retentionEstimate.cleartutorial");

		Assert.Single(log, line => line.Contains("retentionEstimate / key.retentionEstimate.cleartutorial"));
	}

	[Fact]
	public void DailyMarkShowsOnceADayAndPackageMarkUntilItsPageIsMarked()
	{
		var mark = new GameObject("DailyMark");
		// The mark starts hidden, so the update has to switch it on.
		mark.SetActive(false);
		LocalDataCenter.notifyByMark.UpdateDailyButtonMark(mark);
		Assert.True(mark.activeSelf);
		LocalDataCenter.notifyByMark.SetDailyMarkAsClicked();
		LocalDataCenter.notifyByMark.UpdateDailyButtonMark(mark);
		Assert.False(mark.activeSelf);

		// Page 0 has nothing new and page 1 has, until page 1 is marked as clicked.
		Assert.False(LocalDataCenter.notifyByMark.ExistsNewLevels(0));
		Assert.True(LocalDataCenter.notifyByMark.ExistsNewLevels(1));
		LocalDataCenter.notifyByMark.MarkPackageButtonAsClicked(1);
		Assert.False(LocalDataCenter.notifyByMark.ExistsNewLevels(1));
	}

	[Fact]
	public void SevenDayPushPicksTheNextDaysMessage()
	{
		var rewards = DataContainer<Data.Root>.Data.sevenDayReward.rewardArray;
		var push = new SevenDayRewardLocalPush("sevenday", "title", "message", 86400);
		// Before any visit, Register takes its message from rewardArray[1].
		push.Register();
		Assert.Equal(rewards[1].pushMessage, LocalPush.registered["sevenday"].message);

		LocalDataCenter.attendance.Initialize();
		int today;
		Assert.True(LocalDataCenter.attendance.Visit(out today));
		Assert.Equal(1, today);
		Assert.False(LocalDataCenter.attendance.Visit(out today));
		// Backdating the stored time of day 1 by 25 hours makes the next Visit count as a new day,
		// so today becomes 2 and reward 1 counts as received.
		PlayerPrefsHelper.strValue["PriveLioDailyReward1"] = DateTime.Now.AddHours(-25).Ticks.ToString();
		Assert.True(LocalDataCenter.attendance.Visit(out today));
		Assert.Equal(2, today);
		Assert.True(LocalDataCenter.attendance.HasRecivedReward(1));

		// After day 2, Register moves on to rewardArray[2] for both the title and the registered
		// message.
		push.Register();
		Assert.Equal(rewards[2].pushTitle, push.title);
		Assert.Equal(rewards[2].pushMessage, LocalPush.registered["sevenday"].message);
		push.Cancel();
		Assert.False(LocalPush.registered.ContainsKey("sevenday"));
	}

	static LocalizableTextMeshProUGUI Label(GameObject parent, string text)
	{
		var go = new GameObject(text);
		go.transform.SetParent(parent.transform);
		var label = go.AddComponent<LocalizableTextMeshProUGUI>();
		label.text = text;
		return label;
	}

	[Fact]
	public void LocalizableTextShowsTheTableTextOnEnable()
	{
		var parent = new GameObject("Labels");
		// The parent stays inactive while the labels are built. AddComponent on an active object
		// would run OnEnable at once, before text holds the key. Activating the parent afterwards
		// triggers the lookup.
		parent.SetActive(false);
		var label = Label(parent, "ui.play");
		var other = Label(parent, "no such key");
		parent.SetActive(true);

		Assert.Equal("PLAY", label.text);
		Assert.Equal("no such key", other.text);
		// The new key is looked up when the property is set, without another enable.
		label.LocalizationText = "general.clear";
		Assert.Equal("CLEAR!", label.text);
	}
}
