using System;
using System.IO;
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;

public abstract class HostedPopupTests : IDisposable
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
	protected readonly StringWriter output = new StringWriter();
	protected readonly StringWriter log = new StringWriter();
	protected GameHost host;

	protected HostedPopupTests()
	{
		Environment.SetEnvironmentVariable("STRINGART_PREFS", prefs);
		PlayerPrefs.Reload();
		Application.logMessageReceived += Log;
	}

	public void Dispose()
	{
		Application.logMessageReceived -= Log;
		File.Delete(prefs);
	}

	void Log(string condition, string stackTrace, LogType type)
	{
		log.WriteLine((type == LogType.Exception ? "[Exception] " : "") + condition);
	}

	protected void Start()
	{
		host = new GameHost(output);
		host.Start();
	}

	protected void Run(params string[] lines)
	{
		foreach (var line in lines)
		{
			host.Execute(line);
		}
		Assert.DoesNotContain("\n! ", "\n" + output);
		Assert.DoesNotContain("[Exception]", log.ToString());
	}

	protected void StartOfDay()
	{
		Start();
		Run("click SevenDayRewardPopup HandleOnClickGetButton", "wait 2", "click EventPopup HandleOnClickOK");
	}

	protected static T View<T>(string name) where T : Component
	{
		return GameHost.Find(name).GetComponent<T>();
	}

	protected static bool IsOpen(string name)
	{
		return GameHost.Find(name).activeInHierarchy;
	}

	protected static int Hints
	{
		get { return Wallet.GetItemCount("hint"); }
	}

	protected void Solve(Data.Level level)
	{
		Func<int, string> at = d => d % level.width + " " + d / level.width;
		Run(level.hintDataArray.Select(h => "pull " + at(h.srcDotIndex1) + " " + at(h.srcDotIndex2) + " " + at(h.dstDotIndex)).ToArray());
		Run("wait 5");
	}
}

public class RewardPopupTests : HostedPopupTests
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

	bool ClearUntilReview()
	{
		for (int i = 0; i < 20; i++)
		{
			Solve(Oak(0));
			Assert.Equal("level 30 clear!", View<ClearPopupHandler>("ClearPopup").lblContent.text);
			Run("click ClearPopup HandleOnClickReplayButton", "wait 1");
			if (IsOpen("ReviewPopup"))
			{
				return true;
			}
		}
		return false;
	}

	[Fact]
	public void ReviewPopupAfterLevel30RatesOnTheStorePageOnce()
	{
		StartOfDay();
		LengthenOak(31);
		PlayOak(29);
		Assert.True(ClearUntilReview());
		Run("click ReviewPopup HandleOnClickRateButton");
		Assert.False(IsOpen("ReviewPopup"));
		Assert.Contains("open the store page to review", log.ToString());
		Assert.False(ReviewPopupHandler.IsAvailable);
	}

	[Fact]
	public void AReviewAlreadyDoneIsNotAskedAgain()
	{
		PlayerPrefsHelper.intValue["key.review.completed"] = 1;
		StartOfDay();
		LengthenOak(31);
		PlayOak(29);
		Assert.False(ClearUntilReview());
	}

	[Fact]
	public void ReviewFeedbackOpensTheShareSheet()
	{
		StartOfDay();
		UGUIPopup.ShowPopup("ReviewPopup");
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
		Run("click PlayScene HandleOnClickVideoButton", "wait 1");
		Assert.Equal(hints + 1, Hints);
		Assert.True(IsOpen("HintPopup"));
		Assert.False(View<PlaySceneHandler>("PlayScene").btnVideo.interactable);
		Run("click HintPopup HandleOnClickOkButton");

		Solve(Oak(0));
		Assert.True(IsOpen("ClearPopup"));
		hints = Hints;
		Run("click ClearPopup HandleOnClickRewardButton", "wait 1");
		Assert.Equal(hints + 1, Hints);
		Assert.True(IsOpen("HintPopup"));
	}

	[Fact]
	public void ExitPopupFromThePlaySceneGoesToTheLevelScene()
	{
		StartOfDay();
		PlayOak(1);
		Run("back");
		Assert.True(IsOpen("ExitPopup"));
		Run("click ExitPopup HandleOnClickExit", "wait 1");
		Assert.True(GameHost.IsCurrent("LevelScene"));
	}

	[Fact]
	public void SevenDayRewardShowsTheWeekAndGrantsTodayOnce()
	{
		var twoDaysAgo = DateTime.Now.AddDays(-2).Ticks.ToString();
		PlayerPrefsHelper.strValue["PriveLioDailyReward1"] = twoDaysAgo;
		PlayerPrefsHelper.strValue["PriveLioDailyReward3"] = twoDaysAgo;
		Start();

		var popup = View<SevenDayRewardPopupHandler>("SevenDayRewardPopup");
		Assert.True(IsOpen("SevenDayRewardPopup"));
		Func<int, DayRewardItem> day = i => popup.objItemList[i];
		Assert.True(day(0).objRewarded.activeSelf && day(1).objNotRewarded.activeSelf && day(2).objRewarded.activeSelf);
		Assert.True(day(3).objToday.activeSelf && day(3).objHintParent.activeSelf);
		Assert.All(Enumerable.Range(4, 3), i => Assert.True(day(i).objGift.activeSelf && !day(i).objHintParent.activeSelf));
		Assert.Equal("Day 4", day(3).lblDay.text);
		Assert.Equal(2, Hints);
		Assert.Equal(3, PlayerPrefsHelper.intValue["key.att.push"]);
		Assert.Equal("Day 5", LocalPush.registered["key.push.sevendayreward"].title);

		Run("click SevenDayRewardPopup HandleOnClickGetButton", "wait 2");
		Assert.True(IsOpen("EventPopup"));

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
		Assert.Equal(1 + 3, Hints);
		Run("click EventPopup HandleOnClickOK");
		Assert.False(IsOpen("EventPopup"));
		Assert.False(EventPopupHandler.OpenEventPopup(() => { }));
	}

	[Fact]
	public void AnEventAlreadySeenIsNotShownAgain()
	{
		PlayerPrefsHelper.intValue["key.eventnoti.welcome"] = 0;
		Start();
		Run("click SevenDayRewardPopup HandleOnClickGetButton", "wait 2");
		Assert.False(IsOpen("EventPopup"));
		Assert.Equal(1, Hints);
	}

	[Fact]
	public void ExitPopupFromTheBackKey()
	{
		StartOfDay();
		Run("back");
		Assert.True(IsOpen("ExitPopup"));
		Run("click ExitPopup HandleOnClickStay");
		Assert.False(IsOpen("ExitPopup"));

		Run("click MainScene HandleOnClickSettingButton", "click SettingPopup HandleOnClickTutorial", "wait 1", "back");
		Assert.True(GameHost.IsCurrent("BasicTutorialScene") && IsOpen("ExitPopup"));
		Run("click ExitPopup HandleOnClickExit", "wait 1");
		Assert.True(GameHost.IsCurrent("MainScene"));

		Run("back", "click ExitPopup HandleOnClickExit");
		Assert.True(host.quit);
	}

	[Fact]
	public void HintPopupShowsTheCountItIsHanded()
	{
		StartOfDay();
		UGUIPopup.ShowPopup("HintPopup", new UGUIRoot.Parameter().Set("hintCount", 3));
		Run("wait 2");
		var popup = View<HintPopupHandler>("HintPopup");
		Assert.Equal("You got the 3 Bonus Hint", popup.lblContent.text);
		Assert.True(popup.objHint.activeSelf && !popup.objGift.activeSelf);
		Run("click HintPopup HandleOnClickOkButton");
		Assert.False(IsOpen("HintPopup"));
	}

	[Fact]
	public void AVideoAskedForThroughCBUtilityReachesItsCallback()
	{
		StartOfDay();
		bool? rewarded = null;
		CBUtility.ShowVideo("test", success => rewarded = success);
		Run("wait 0.5");
		Assert.True(rewarded);
	}
}
