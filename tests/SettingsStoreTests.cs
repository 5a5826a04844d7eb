/*
 * Drives the settings, tutorial, about, store, package unlock and login flows through HostedTests
 * scripts, then checks both the screen state and the stored records. A purchase made before
 * StubBilling.pay is set to true is expected to grant nothing. Each store test compares such an
 * unpaid attempt with a paid one. Settle waits in real time for a popup that may appear after the
 * scripted steps have run. Game is a shortcut to the loaded data root.
 */
using System;
using System.Linq;
using System.Threading;
using PriveLio;
using PriveLio.Store;
using Xunit;

public class SettingsStoreTests : HostedTests
{
	void Settle(string popup)
	{
		var shown = GameHost.Find(popup);
		// Polls for up to 100 × 50 ms, about five seconds, then adds 50 ms and a scripted
		// half-second wait. If the popup never shows it returns anyway and leaves the failure to
		// the caller's assertion.
		for (int i = 0; i < 100 && !shown.activeSelf; i++)
		{
			Thread.Sleep(50);
		}
		Thread.Sleep(50);
		Run("wait 0.5");
	}

	static Data.Root Game
	{
		get { return DataContainer<Data.Root>.Data; }
	}

	[Fact]
	public void SettingsTogglesAreKeptAndApplied()
	{
		StartOfDay();
		Run("click MainScene HandleOnClickSettingButton", "click SettingPopup HandleOnClickMusic False",
			"click SettingPopup HandleOnClickSound False", "click SettingPopup HandleOnClickNotification False");
		var setting = View<SettingPopupHandler>("SettingPopup");
		// Turning all three off is expected to disable music and effects, mute ads and remove the
		// seven-day push.
		Assert.False(BMSoundHelper.EnableBGM);
		Assert.False(BMSoundHelper.EnableSFX);
		Assert.True(GoogleMobileAds.Api.MobileAds.Muted);
		Assert.False(LocalPush.registered.ContainsKey(Director.SEVEN_DAY_REWARD_PUSH_KEY));
		// Index 1 of a toggle's object pair is the off look and index 0 the on look, as the checks
		// below also show.
		Assert.True(setting.objMusicArray[1].activeSelf && !setting.objMusicArray[0].activeSelf);

		Start();
		// After a restart, all three switches read false from the saved option record.
		Assert.False(Game.gameOption.record.bgm || Game.gameOption.record.sfx || Game.gameOption.record.noti);
		Run("click MainScene HandleOnClickSettingButton", "click SettingPopup HandleOnClickNotification True");
		setting = View<SettingPopupHandler>("SettingPopup");
		// Sound was not touched again and still shows off, while notification now shows on and the
		// push is back.
		Assert.True(setting.objSoundArray[1].activeSelf && !setting.objSoundArray[0].activeSelf);
		Assert.True(setting.objNotificationArray[0].activeSelf);
		Assert.True(LocalPush.registered.ContainsKey(Director.SEVEN_DAY_REWARD_PUSH_KEY));
	}

	[Fact]
	public void TutorialPlaysTheLessonThenLeavesToWhereItBegan()
	{
		StartOfDay();
		Assert.True(TutorialManager.IsLaunchableBasicTutorial());
		Run("click MainScene HandleOnClickSettingButton", "click SettingPopup HandleOnClickTutorial", "wait 1");
		Solve(Game.FindLevel("Lesson", 0));
		// Finishing the Lesson level makes the basic tutorial no longer launchable, and the clear
		// popup uses its tutorial style.
		Assert.False(TutorialManager.IsLaunchableBasicTutorial());
		Assert.True(View<ClearPopupHandler>("ClearPopup").objTutorialStyleList[0].activeInHierarchy);
		Run("click ClearPopup HandleOnClickNextButton", "wait 1");
		Assert.True(GameHost.IsCurrent("MainScene"));

		// Starting the tutorial from a daily puzzle, then leaving it through back and Exit, must
		// return to PlayScene with the daily puzzle's board, checked by its width.
		Run("click MainScene HandleOnClickDailyPuzzleButton", "wait 1", "click DailyPuzzlePopup HandleOnClickPlayButton 0", "wait 2",
			"click PlayScene HandleOnClickSettingButton", "click SettingPopup HandleOnClickTutorial", "wait 1", "back", "click ExitPopup HandleOnClickExit", "wait 2");
		Assert.True(GameHost.IsCurrent("PlayScene"));
		Assert.Equal(LocalDataCenter.dailyPuzzle.currentLevel.width, GameHost.Board().board.width);
	}

	[Fact]
	public void AboutUsDrawsClearedLevelsAsMiniBoards()
	{
		StartOfDay();
		var oak = Game.packageArray.First(p => p.packageName == "Oak");
		// Every Oak level is marked cleared, so the about popup is expected to draw one mini board
		// per Oak level.
		oak.levelArray.ToList().ForEach(level => level.record.isCleared = true);
		Run("click MainScene HandleOnClickSettingButton", "click SettingPopup HandleOnClickAboutUs2", "wait 3");
		var about = View<AboutUsPopupHandler>("AboutUsPopup");
		Assert.All(about.objDeveloperArray, developer => Assert.True(developer.activeInHierarchy));
		Assert.Equal(1f, about.canvasGroup.alpha);
		// Only active scroll items count. Each mini board must have width × height dots, in Oak's
		// level order.
		var boards = about.scroll.ItemList.Where(item => item.gameObject.activeSelf)
			.Select(item => ((ClearPuzzleContainer)item).clearedPuzzleCtrl.board.dotArray).ToList();
		Assert.Equal(oak.levelArray.Select(level => level.width * level.height), boards.Select(dots => dots.Length));
		Run("back");
		Assert.False(IsOpen("AboutUsPopup"));
	}

	[Fact]
	public void StoreShowsPricesAvailabilityAndGrantsOnlyPaidPurchases()
	{
		StartOfDay();
		Run("click MainScene HandleOnClickStoreButton");
		// Take keeps one row per store item.
		var rows = View<StorePopupHandler>("StorePopup").scrollRoot.infiniteScroll.ItemList.Cast<StoreItemHandler>().Take(Game.storePopupItemArray.Length).ToList();
		Assert.Equal("$0.99", rows.First(r => r.popupItem.itemKey == "hint10").lblPriceArray[0].text);
		Assert.All(rows, row => Assert.True(row.btnPurchaseArray[0].interactable));
		int hints = Wallet.GetItemCount("hint");

		// Unpaid, the buy adds no hints. It must leave the popup unlocked, the purchasing flag
		// cleared and the button usable.
		Run("click StoreItem2 HandleOnClickBuyButton", "wait 0.5");
		Assert.Equal(hints, Wallet.GetItemCount("hint"));
		Assert.False(View<StorePopupHandler>("StorePopup").IsLocked);
		Assert.False(StoreItemHandler.isPurchasing);
		Assert.True(rows[2].btnPurchaseArray[0].interactable);

		StubBilling.pay = true;
		// Paid, StoreItem2 adds 10 hints.
		Run("click StoreItem2 HandleOnClickBuyButton", "wait 0.5");
		Assert.Equal(hints + 10, Wallet.GetItemCount("hint"));
		Run("click StoreItem5 HandleOnClickBuyButton", "wait 0.5");
		Assert.Equal("adfree", rows[5].popupItem.itemKey);
		// After adfree is bought, its own button and row 0's button are disabled, while row 2
		// stays buyable.
		Assert.False(rows[5].btnPurchaseArray[0].interactable);
		Assert.False(rows[0].btnPurchaseArray[0].interactable);
		Assert.True(rows[2].btnPurchaseArray[0].interactable);

		// Restore must leave adfree in the Wallet and unlock the popup again.
		Run("click StorePopup HandleOnClickRestoreButton", "wait 0.5");
		Assert.NotNull(Wallet.Get("adfree"));
		Assert.False(View<StorePopupHandler>("StorePopup").IsLocked);

		// StoreItem1 adds one more hint, 10 + 1 in all, and opens the hint popup after the longer
		// wait.
		Run("click StoreItem1 HandleOnClickBuyButton", "wait 3");
		Assert.Equal(hints + 11, Wallet.GetItemCount("hint"));
		Assert.True(IsOpen("HintPopup"));
	}

	[Fact]
	public void UnlockPackageStaysLockedUnlessPaid()
	{
		StartOfDay();
		var cedar = Game.packageArray.First(p => p.packageName == "Cedar");
		Run("click MainScene HandleOnClickPackageButton 1", "click PackageWidget0 HandleOnClickPackage");
		Assert.Equal("3", View<UnlockPackagePopupHandler>("UnlockPackagePopup").lblStarCount.text);
		Assert.Equal("$4.99", View<UnlockPackagePopupHandler>("UnlockPackagePopup").lblPrice.text);
		// An unpaid unlock keeps Cedar locked and adds no Wallet entry, but still closes the
		// popup.
		Run("click UnlockPackagePopup HandleOnClickUnlockButton", "wait 0.5");
		Assert.True(cedar.record.isLocked);
		Assert.Null(Wallet.Get("cedarpackage"));
		Assert.False(IsOpen("UnlockPackagePopup"));

		StubBilling.pay = true;
		Run("click PackageWidget0 HandleOnClickPackage", "click UnlockPackagePopup HandleOnClickUnlockButton", "wait 0.5");
		Assert.False(cedar.record.isLocked);
		Assert.False(View<PackageWidgetHandler>("PackageWidget0").objLocked.activeSelf);
	}

	[Fact]
	public void FacebookLoginAndLogoutThroughDataSyncPopups()
	{
		StartOfDay();
		var auth = LocalDataCenter.facebookAuthWithFirebase;
		// An unavailable dependency status makes the first login fail; setting it to Available
		// lets Retry succeed.
		Director.dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
		Run("click MainScene HandleOnClickSettingButton", "click SettingPopup HandleOnClickFacebookLoginButton2",
			"click DataSyncPopup HandleOnClickLoginButton", "wait 1");
		Assert.True(IsOpen("DataSyncFailPopup"));
		Director.dependencyStatus = Firebase.DependencyStatus.Available;
		Run("click DataSyncFailPopup HandleOnClickRetryButton");
		// The success popup can appear after the scripted steps have run, so Settle waits for it.
		Settle("DataSyncSuccessPopup");
		Assert.True(IsOpen("DataSyncSuccessPopup"));
		Assert.False(IsOpen("DataSyncFailPopup"));
		Assert.True(auth.Connected);

		// Logging in again while connected also ends on the success popup. Settings then show sign
		// out instead of sign in.
		Run("click DataSyncSuccessPopup HandleOnClickOKButton", "click SettingPopup HandleOnClickFacebookLoginButton2",
			"click DataSyncPopup HandleOnClickLoginButton");
		Settle("DataSyncSuccessPopup");
		Run("click DataSyncSuccessPopup HandleOnClickOKButton", "wait 0.5");
		var setting = View<SettingPopupHandler>("SettingPopup");
		Assert.True(setting.btnSignOut.gameObject.activeSelf && !setting.btnSignIn.gameObject.activeSelf);

		// Closing the disconnect popup keeps the connection. Only its Disconnect button ends it
		// and brings sign in back.
		Run("click SettingPopup HandleOnClickFacebookLogoutButton2", "click DataSyncDisconnectPopup HandleOnClickCloseButton", "wait 0.5");
		Assert.True(auth.Connected);
		Run("click SettingPopup HandleOnClickFacebookLogoutButton2", "click DataSyncDisconnectPopup HandleOnClickDisconnectButton", "wait 0.5");
		Assert.False(auth.Connected);
		Assert.True(setting.btnSignIn.gameObject.activeSelf && !setting.btnSignOut.gameObject.activeSelf);
	}
}
