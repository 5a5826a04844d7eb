/*
 * Boots the app on Start in a fixed order. It attaches the main-thread queue and fills any unset
 * contexts, then prepares local attendance, unlock and analytics data and records today's visit.
 * It starts the realtime database and the stored login only when Firebase is available. Last, it
 * applies the sound options, starts the ad manager, refreshes the local push and opens the main
 * scene.
 */
using Firebase;
using PriveLio;
using UnityEngine;

public class Director : UGUIDirector<Director>
{
	public const string SEVEN_DAY_REWARD_PUSH_KEY = "key.push.sevendayreward";
	public const float SEVEN_DAY_REWARD_PUSH_SECONDS = 24 * 60 * 60;

	/// <summary>
	/// Volatile, so a status written off the main thread is seen by Start; until the status is
	/// Available, the Firebase steps are skipped.
	/// </summary>
	public static volatile DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

	public static bool IsAvailableFirebase
	{
		get { return dependencyStatus == DependencyStatus.Available; }
	}

	private void Start()
	{
		MainThreadKeeper.Attach();
		InitializeContext();

		Data.Root root = DataContainer<Data.Root>.Data;

		LocalDataCenter.attendance.Initialize();
		LocalDataCenter.nextPlayLevel.Load();
		LocalDataCenter.levelUnlocker.UpdateLevelLockingStatus();
		LocalDataCenter.packageUnlocker.UpdatePackageLockingStatus();
		LocalDataCenter.packageUnlocker.UpdatePackageClearStatus();
		LocalDataCenter.funnelAnalytics.LogDayEvent();

		int today;
		if (LocalDataCenter.attendance.Visit(out today))
		{
			// Only when Visit succeeds is today's value stored in willBeReceived.
			LocalDataCenter.attendance.willBeReceived = today;
		}

		if (IsAvailableFirebase)
		{
			LocalDataCenter.realtimeDB.InitializeDatabase();
			if (LocalDataCenter.facebookAuthWithFirebase.Connected)
			{
				LocalDataCenter.facebookAuthWithFirebase.LoginFacebookAndFirebase();
			}
		}

		BMSoundHelper.EnableBGM = root.gameOption.record.bgm;
		BMSoundHelper.EnableSFX = root.gameOption.record.sfx;
		BMSoundHelper.PlayBGM("1_mainscene", 0);

		PriveLio.Context.AdManager.Run(AdManagerMode.Video | AdManagerMode.Interstitial | AdManagerMode.Banner);

		ProcessOfLocalPush();

		UGUIScene.ChangeTo("MainScene");
	}

	private void InitializeContext()
	{
		// Each slot is filled only if it is empty, so contexts set earlier are kept; the billing
		// context is initialized only when it is created here.
		PriveLio.Context.BMPlatform = PriveLio.Context.BMPlatform ?? new PlatformContext();
		if (PriveLio.Context.UncleBill == null)
		{
			PriveLio.Context.UncleBill = new UncleBillContext();
			PriveLio.Context.UncleBill.Initialize(new PriveLio.Store.StubBilling());
		}
		PriveLio.Context.SocialPlatformBase = PriveLio.Context.SocialPlatformBase ?? new SocialPlatformContext();
		PriveLio.Context.Flurry = PriveLio.Context.Flurry ?? new FlurryHelper();
		PriveLio.Context.DWATT = PriveLio.Context.DWATT ?? new DWATTHelper();
		PriveLio.Context.AppsFlyerHelper = PriveLio.Context.AppsFlyerHelper ?? new AppsFlyerManager();
	}

	public void ProcessOfLocalPush(bool enable = true, bool force = false)
	{
		// With force, enable is used as given; otherwise the saved notification option must also
		// be on.
		bool isOn = force ? enable : enable && DataContainer<Data.Root>.Data.gameOption.record.noti;

		SevenDayRewardLocalPush push = new SevenDayRewardLocalPush(SEVEN_DAY_REWARD_PUSH_KEY, string.Empty, string.Empty, SEVEN_DAY_REWARD_PUSH_SECONDS);
		// Cancelling before registering lets a call with isOn false turn the push off; the delay
		// is 24 * 60 * 60, or 86400 seconds.
		push.Cancel();
		if (isOn)
		{
			push.Register();
		}
	}
}
