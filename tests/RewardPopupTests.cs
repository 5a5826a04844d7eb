/*
 * Drives the game through HostedTests scripts to check the review, hint video, seven-day reward,
 * event and exit popups. Run sends command strings such as click, wait and back, and View and
 * IsOpen read popup state. Tests call Solve with a level's data before checking the clear popup.
 * Helpers open an Oak level in the play scene. They can also replace Oak with a longer list of
 * copies of its first level, so a thirtieth level exists.
 */
using System;
using System.IO;
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;

public class RewardPopupTests : HostedTests
{
	static Data.Level Oak(int levelIndex)
	{
		return DataContainer<Data.Root>.Data.FindLevel("Oak", levelIndex);
	}

	void PlayOak(int levelIndex)
	{
		Run("call PlaySceneHandler.MoveToPlayScene 0 Oak " + levelIndex, "wait 2");
		Assert.True(GameHost.IsCurrent("PlayScene"));
	}

	static void LengthenOak(int count)
	{
		var oak = DataContainer<Data.Root>.Data.FindPackage("Oak");
		var first = oak.levelArray[0];
		oak.levelArray = Enumerable.Range(0, count).Select(i => new Data.Level {
			key = "oak_long_" + i, levelIndex = i, width = first.width, height = first.height,
			startPointArray = first.startPointArray, answerPointArray = first.answerPointArray, hintDataArray = first.hintDataArray,
			record = new Data.LevelRecord { isLocked = false } }).ToArray();
	}

	bool ClearAndReplayAsksForAReview()
	{
		Solve(Oak(0));
		// The level playing is index 29, shown as level 30.
		Assert.Equal("level 30 clear!", View<ClearPopupHandler>("ClearPopup").lblContent.text);
		int seed = 0;
		// Searches from seed 0 upward for the first seed whose first Range(0, 2) draw is 0. It
		// then reseeds with that seed, so the first such draw after reseeding returns 0.
		for (UnityEngine.Random.InitState(seed); UnityEngine.Random.Range(0, 2) > 0; UnityEngine.Random.InitState(++seed))
		{
		}
		UnityEngine.Random.InitState(seed);
		Run("click ClearPopup HandleOnClickReplayButton", "wait 1");
		return IsOpen("ReviewPopup");
	}

	[Fact]
	public void ReviewPopupAfterLevel30RatesOnTheStorePageThenNeverAgain()
	{
		StartOfDay();
		LengthenOak(31);
		PlayOak(29);
		Assert.True(ClearAndReplayAsksForAReview());
		// Rating closes the popup, logs the store line and makes the popup unavailable, so a
		// further clear asks nothing.
		Run("click ReviewPopup HandleOnClickRateButton");
		Assert.False(IsOpen("ReviewPopup"));
		Assert.Contains("open the store page to review", log.ToString());
		Assert.False(ReviewPopupHandler.IsAvailable);
		Assert.False(ClearAndReplayAsksForAReview());

		// Removing the completed key makes the review available again, which lets the feedback
		// button be checked too.
		PlayerPrefsHelper.RemoveKey("key.review.completed");
		Assert.True(ClearAndReplayAsksForAReview());
		Run("click ReviewPopup HandleOnClickFeedbackButton");
		Assert.Contains("[Share] open a feedback mail", log.ToString());
		Assert.False(ReviewPopupHandler.IsAvailable);
	}

	[Fact]
	public void PlaySceneAndClearPopupVideosGiveAHint()
	{
		StartOfDay();
		PlayOak(0);
		int hints = Hints;
		// The video adds one hint, shows the hint rather than the gift, and leaves the video
		// button disabled.
		Run("click PlayScene HandleOnClickVideoButton", "wait 2");
		Assert.Equal(hints + 1, Hints);
		var popup = View<HintPopupHandler>("HintPopup");
		Assert.Equal("You got the 1 Bonus Hint", popup.lblContent.text);
		Assert.True(popup.objHint.activeSelf && !popup.objGift.activeSelf);
		Assert.False(View<PlaySceneHandler>("PlayScene").btnVideo.interactable);
		Run("click HintPopup HandleOnClickOkButton");

		Solve(Oak(0));
		Assert.True(IsOpen("ClearPopup"));
		hints = Hints;
		// The clear popup's reward button also adds one hint and opens the hint popup.
		Run("click ClearPopup HandleOnClickRewardButton", "wait 1");
		Assert.Equal(hints + 1, Hints);
		Assert.True(IsOpen("HintPopup"));
	}

	[Fact]
	public void SevenDayRewardShowsTheWeekAndGrantsTodayOnce()
	{
		var twoDaysAgo = DateTime.Now.AddDays(-2).Ticks.ToString();
		// Days 1 and 3 are stamped two days ago and day 2 is left empty. The popup is then
		// expected to show items 0 and 2 as rewarded, item 1 as missed, and item 3 as today.
		PlayerPrefsHelper.strValue["PriveLioDailyReward1"] = twoDaysAgo;
		PlayerPrefsHelper.strValue["PriveLioDailyReward3"] = twoDaysAgo;
		Start();

		var popup = View<SevenDayRewardPopupHandler>("SevenDayRewardPopup");
		Assert.True(IsOpen("SevenDayRewardPopup"));
		Func<int, DayRewardItem> day = i => popup.objItemList[i];
		Assert.True(day(0).objRewarded.activeSelf && day(1).objNotRewarded.activeSelf && day(2).objRewarded.activeSelf);
		Assert.True(day(3).objToday.activeSelf && day(3).objHintParent.activeSelf);
		Assert.All(Enumerable.Range(4, 3), i => Assert.True(day(i).objGift.activeSelf && !day(i).objHintParent.activeSelf));
		// Item index 3 is labelled Day 4. The push registered for the following day is titled Day
		// 5, and key.att.push is expected to hold 3.
		Assert.Equal("Day 4", day(3).lblDay.text);
		Assert.Equal(2, Hints);
		Assert.Equal(3, PlayerPrefsHelper.intValue["key.att.push"]);
		Assert.Equal("Day 5", LocalPush.registered["key.push.sevendayreward"].title);

		Run("click SevenDayRewardPopup HandleOnClickGetButton", "wait 2");
		Assert.True(IsOpen("EventPopup"));

		// A second start on the same day must not show the popup again, and the hint count stays
		// at 2 + 3.
		Start();
		Assert.False(IsOpen("SevenDayRewardPopup"));
		Assert.Equal(2 + 3, Hints);
	}

	[Fact]
	public void EventPopupShowsEachEventOnceAndGrantsItsItem()
	{
		Start();
		Run("click SevenDayRewardPopup HandleOnClickGetButton", "wait 2");
		Assert.True(IsOpen("EventPopup"));
		Assert.Equal("Welcome!", View<EventPopupHandler>("EventPopup").lblTitle.text);
		Assert.Equal("Take 3 free hints!", View<EventPopupHandler>("EventPopup").lblMessage.text);
		// After the Get click and the event popup, the count is 1 + 3, the 3 matching the event's
		// free hints.
		Assert.Equal(1 + 3, Hints);
		Run("click EventPopup HandleOnClickOK");
		Assert.False(IsOpen("EventPopup"));
		// Once the event has been seen, OpenEventPopup returns false and grants nothing more.
		Assert.False(EventPopupHandler.OpenEventPopup(() => { }));
		Assert.Equal(1 + 3, Hints);
	}

	[Fact]
	public void ExitPopupFromTheBackKeyInEachScene()
	{
		StartOfDay();
		PlayOak(1);
		// Back in PlayScene opens ExitPopup, and Exit leads to LevelScene. Two more backs with
		// waits reach MainScene.
		Run("back", "click ExitPopup HandleOnClickExit", "wait 1");
		Assert.True(GameHost.IsCurrent("LevelScene"));
		Run("back", "wait 1", "back", "wait 1");
		Assert.True(GameHost.IsCurrent("MainScene"));

		Run("back");
		Assert.True(IsOpen("ExitPopup"));
		Run("click ExitPopup HandleOnClickStay");
		Assert.False(IsOpen("ExitPopup"));

		// The tutorial started from settings also answers back with ExitPopup, and Exit returns to
		// MainScene.
		Run("click MainScene HandleOnClickSettingButton", "click SettingPopup HandleOnClickTutorial", "wait 1", "back");
		Assert.True(GameHost.IsCurrent("BasicTutorialScene") && IsOpen("ExitPopup"));
		Run("click ExitPopup HandleOnClickExit", "wait 1");
		Assert.True(GameHost.IsCurrent("MainScene"));

		// In MainScene, Exit quits, which shows as host.quit.
		Run("back", "click ExitPopup HandleOnClickExit");
		Assert.True(host.quit);
	}
}
