/*
 * Walks the daily puzzle popups through the scripted game host: each test starts the day, taps the
 * daily button and inspects the four difficulty items. The state of each difficulty is stored in
 * prefs under dailypuzzle.clearstatus.{difficulty}.{date}, so tests seed those keys for today
 * before opening the popup. A locked difficulty is unlocked through a video, which the tests
 * either leave available or block by destroying the video ad. Hint counts are read from the wallet
 * before and after each step to check the rewards.
 */
using System;
using PriveLio;
using Xunit;

public class DailyPuzzleTests : HostedTests
{
	/// <summary>
	/// This is the date suffix for the dailypuzzle.clearstatus keys seeded below.
	/// </summary>
	static readonly string today = DateTime.Now.ToString("yyyy/MM/dd");

	DailyPuzzleItem Item(int difficulty)
	{
		return View<DailyPuzzlePopupHandler>("DailyPuzzlePopup").objItemList[difficulty];
	}

	void OpenDaily()
	{
		StartOfDay();
		Run("click MainScene HandleOnClickDailyPuzzleButton", "wait 1");
		Assert.True(IsOpen("DailyPuzzlePopup"));
	}

	[Fact]
	public void DailyPopupShowsTheFourDifficulties()
	{
		// With difficulty 0 stored as available and difficulty 1 as replay, item 0 shows as
		// cleared and cannot be pressed, item 1 is playable with 1 / 1 received, and items 2 and 3
		// stay locked.
		PlayerPrefsHelper.strValue["record.level.oak_1"] = "{\"isCleared\":true,\"isLocked\":false}";
		PlayerPrefsHelper.intValue["dailypuzzle.clearstatus.0." + today] = (int)ClearStatus.available;
		PlayerPrefsHelper.intValue["dailypuzzle.clearstatus.1." + today] = (int)ClearStatus.replay;
		OpenDaily();

		Assert.True(Item(0).objCleared.activeSelf && !Item(0).btn.interactable);
		Assert.True(Item(1).objPlayable.activeSelf);
		Assert.Equal("1 / 1", Item(1).lblReceivedCount.text);
		Assert.True(Item(2).objLocked.activeSelf && Item(3).objLocked.activeSelf);
		Assert.True(Item(3).objBackOrange.activeSelf && !Item(3).objBackRed.activeSelf);
		Assert.Equal("Hard", Item(2).lblTitle.text);

		// Pressing the cleared item keeps the popup open. Pressing the replay item leads to the
		// play-more popup instead, and cancelling that popup returns to the main scene.
		Run("click DailyPuzzlePopup HandleOnClickPlayButton 0");
		Assert.True(IsOpen("DailyPuzzlePopup"));

		Run("click DailyPuzzlePopup HandleOnClickPlayButton 1", "wait 1");
		Assert.False(IsOpen("DailyPuzzlePopup"));
		Assert.True(IsOpen("DailyPuzzlePlayMorePopup"));
		Run("click DailyPuzzlePlayMorePopup HandleOnClickCancelButton", "wait 1");
		Assert.False(IsOpen("DailyPuzzlePlayMorePopup"));
		Assert.True(GameHost.IsCurrent("MainScene"));
	}

	[Fact]
	public void ALockedDifficultyWithNoVideoLoadedStaysLocked()
	{
		OpenDaily();
		Assert.True(Item(0).objPlayable.activeSelf);
		Assert.Equal("0 / 1", Item(0).lblReceivedCount.text);
		Assert.True(Item(1).objLocked.activeSelf);

		// Destroying the video ad disables the unlock popup's video button; pressing it anyway
		// closes the popup without granting a hint or leaving the main scene.
		Context.AdManager.VideoInst.Destroy();
		int hints = Hints;
		Run("click DailyPuzzlePopup HandleOnClickPlayButton 1", "wait 1");
		var unlock = View<DailyPuzzleUnlockPopupHandler>("DailyPuzzleUnlockPopup");
		Assert.True(IsOpen("DailyPuzzleUnlockPopup"));
		Assert.Equal("1", unlock.lblStarCount.text);
		Assert.False(unlock.btnVideo.interactable);

		Run("click DailyPuzzleUnlockPopup HandleOnClickVideoButton", "wait 1");
		Assert.False(IsOpen("DailyPuzzleUnlockPopup"));
		Assert.True(IsOpen("DailyPuzzlePopup"));
		Assert.True(GameHost.IsCurrent("MainScene"));
		Assert.Equal(hints, Hints);
	}

	[Fact]
	public void ALockedDifficultyUnlocksByVideoAndPlaysTheDaysLevel()
	{
		OpenDaily();
		int hints = Hints;
		// With a video loaded, unlocking grants one hint and loads PlayScene in game mode 1; the
		// board's column count equals the width of the day's level.
		Run("click DailyPuzzlePopup HandleOnClickPlayButton 1", "wait 1", "click DailyPuzzleUnlockPopup HandleOnClickVideoButton", "wait 2");
		Assert.Equal(hints + 1, Hints);
		Assert.False(IsOpen("DailyPuzzlePopup"));
		var play = View<PlaySceneHandler>("PlayScene");
		Assert.True(GameHost.IsCurrent("PlayScene"));
		Assert.Equal(1, play.gameMode);
		Assert.Equal(LocalDataCenter.dailyPuzzle.currentLevel.width, GameHost.Board().board.dotArray.GetLength(1));

		// Back opens the exit popup, and exiting returns to the main scene with the daily popup
		// open again.
		Run("back");
		Assert.True(IsOpen("ExitPopup"));
		Run("click ExitPopup HandleOnClickExit", "wait 1");
		Assert.True(GameHost.IsCurrent("MainScene"));
		Assert.True(IsOpen("DailyPuzzlePopup"));
	}

	[Fact]
	public void ClearingTheDailyLevelGivesHintsAndPlayMore()
	{
		OpenDaily();
		int hints = Hints;
		Run("click DailyPuzzlePopup HandleOnClickPlayButton 0", "wait 2");
		// Hints go up by one at each step: +1 on the clear, +2 after the reward button, +3 when
		// play-more starts another level, and +4 when that level is cleared.
		Solve(LocalDataCenter.dailyPuzzle.currentLevel);
		Assert.Equal(hints + 1, Hints);
		var clear = View<DailyPuzzleClearPopupHandler>("DailyPuzzleClearPopup");
		Assert.True(IsOpen("DailyPuzzleClearPopup"));
		Assert.Equal("Easy Clear!", clear.lblContent.text);
		Assert.True(clear.objHint.activeSelf && !clear.objGift.activeSelf);

		Run("click DailyPuzzleClearPopup HandleOnClickRewardButton", "wait 2");
		Assert.Equal(hints + 2, Hints);
		Assert.True(IsOpen("HintPopup"));
		Run("click HintPopup HandleOnClickOkButton", "click DailyPuzzleClearPopup HandleOnClickOKButton", "wait 1");
		Assert.True(IsOpen("DailyPuzzlePlayMorePopup"));

		Run("click DailyPuzzlePlayMorePopup HandleOnClickOKButton", "wait 2");
		Assert.Equal(hints + 3, Hints);
		Assert.True(GameHost.IsCurrent("PlayScene"));
		Solve(LocalDataCenter.dailyPuzzle.currentLevel);
		Assert.Equal(hints + 4, Hints);
		Run("click DailyPuzzleClearPopup HandleOnClickOKButton", "wait 2");
		Assert.True(GameHost.IsCurrent("MainScene"));
		Assert.True(Item(0).objCleared.activeSelf);
	}
}
