/*
 * Plays levels through the hosted game and checks the board, the command stack, saved records,
 * hints and zoom. Strings renders the board lines as sorted "(x,y)-(x,y)" pairs, so a whole board
 * state compares as a single string. PlayOak1 opens Oak's first level, which starts as one string
 * from (0,3) to (3,3). A pull names the two ends of a string and the dot it is pulled onto,
 * splitting it into two strings that meet at that dot.
 */
using System.Globalization;
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;

public class PlaySceneTests : HostedTests
{
	/// <summary>
	/// Records the largest x scale seen across Updates, starting from 1, so a bounce that ends back
	/// at scale one still shows up.
	/// </summary>
	class ScaleProbe : MonoBehaviour
	{
		public float max = 1f;

		void Update()
		{
			max = Mathf.Max(max, transform.localScale.x);
		}
	}

	PuzzleCtrl Board
	{
		get { return GameHost.Board(); }
	}

	PlaySceneHandler Play
	{
		get { return View<PlaySceneHandler>("PlayScene"); }
	}

	string Strings
	{
		get { return string.Join(" ", Board.board.allLineList.Select(l => "(" + l.dot1 + ")-(" + l.dot2 + ")").OrderBy(s => s)); }
	}

	void PlayOak1()
	{
		StartOfDay();
		Run("click MainScene HandleOnClickPackageButton 0", "click PackageWidget0 HandleOnClickPackage", "click LevelWidget0 HandleOnClick");
		Assert.True(GameHost.IsCurrent("PlayScene"));
		Assert.Equal("(0,3)-(3,3)", Strings);
	}

	[Fact]
	public void StartUpReachesMainScene()
	{
		Start();
		Assert.True(GameHost.IsCurrent("MainScene"));
		Assert.True(Director.IsAvailableFirebase);
		Assert.True(IsOpen("SevenDayRewardPopup"));
		Assert.Contains("[AppsFlyer] af_d0", log.ToString());
		Assert.Contains("firebasedependencytry", log.ToString());
		// Clearing the log before the second start shows that firebasedependencytry is logged only
		// on the first start.
		log.GetStringBuilder().Clear();
		Start();
		Assert.True(GameHost.IsCurrent("MainScene"));
		Assert.DoesNotContain("firebasedependencytry", log.ToString());
	}

	[Fact]
	public void LoadingAsksGDPRConsentInTheEUAndKeepsIt()
	{
		var culture = CultureInfo.CurrentCulture;
		string loaded = null;
		try
		{
			// de-DE places the culture in the EU; ClearCachedData drops cached culture data. The
			// finally block restores the culture even if loading throws.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			culture.ClearCachedData();
			Engine.Reset();
			// The scene loader is replaced, so the requested scene name is captured instead of
			// being loaded; frames keep running until a name arrives or 10 s pass.
			Engine.sceneLoader = name => loaded = name;
			SceneBuilder.Load("Loading");
			Engine.Frame();
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
			culture.ClearCachedData();
		}
		for (var end = System.DateTime.Now.AddSeconds(10); loaded == null && System.DateTime.Now < end; System.Threading.Thread.Sleep(1))
		{
			Engine.Frame();
		}
		Assert.Contains("[GDPR] consent dialog shown", log.ToString());
		Assert.True(PriveLio.Platform.IsGDPRAgreed);
		// Reloading prefs shows the consent was persisted, after which Loading asks for the "Play"
		// scene.
		PlayerPrefs.Reload();
		Assert.True(PriveLio.Platform.IsGDPRAgreed);
		Assert.Equal("Play", loaded);
	}

	[Fact]
	public void PullSplitsTheStringAndACrossingPullSpringsBack()
	{
		PlayOak1();
		Run("pull 0 3 3 3 0 1");
		Assert.Equal("(0,3)-(0,1) (3,3)-(0,1)", Strings);
		Assert.Single(Board.commandStack);
		// A pull onto (2,2) would cross, so the host reports that the string springs back, and
		// both the board and the stack stay unchanged.
		Run("pull 0 3 0 1 2 2");
		Assert.Contains("X1\n  springs back", output.ToString().Replace("\r", ""));
		Assert.Equal("(0,3)-(0,1) (3,3)-(0,1)", Strings);
		Assert.Single(Board.commandStack);
	}

	[Fact]
	public void ClearSavesTheRecordAndOpensTheNextLevel()
	{
		PlayOak1();
		// These three pulls solve Oak 1. Shine effects appear, and after 5 s the clear popup
		// opens. The record is saved and the next level unlocked; no af_level event is logged for
		// this level.
		Run("pull 0 3 3 3 0 1", "pull 0 1 3 3 3 1", "pull 0 1 3 1 1 0");
		Assert.NotEmpty(Play.tfmClearEffectParent.GetComponentsInChildren<LineShineEffect>());
		Run("wait 5");
		Assert.True(IsOpen("ClearPopup"));
		Assert.Contains("[DWATT] stage_end,Oak_1,clear", log.ToString());
		Assert.DoesNotContain("[AppsFlyer] af_level", log.ToString());
		var oak = DataContainer<Data.Root>.Data.FindPackage("Oak");
		Assert.True(oak.levelArray[0].record.isCleared);
		Assert.False(oak.levelArray[1].record.isLocked);
		Run("click ClearPopup HandleOnClickNextButton", "wait 1");
		Assert.Equal(1, Play.currentLevelIndex);
		// A new start reloads the saved data, and Oak's second level opens with a board 5 wide.
		Start();
		Assert.True(DataContainer<Data.Root>.Data.FindLevel("Oak", 0).record.isCleared);
		Run("click MainScene HandleOnClickPackageButton 0", "click PackageWidget0 HandleOnClickPackage", "click LevelWidget1 HandleOnClick");
		Assert.True(GameHost.IsCurrent("PlayScene"));
		Assert.Equal(5, Board.board.width);
	}

	[Fact]
	public void UndoByButtonAndByHoldingTheLastReleasedDot()
	{
		PlayOak1();
		Run("pull 0 3 3 3 0 1", "click PlayScene HandleOnClickUndoButton");
		Assert.Equal("(0,3)-(3,3)", Strings);
		// By default, holding the last released dot leaves the board unchanged. With allowPressDot
		// set, the hold undoes back to the start and empties the stack. The static flag is reset
		// in finally.
		Run("pull 0 3 3 3 0 1", "hold 0 1 1");
		Assert.Equal("(0,3)-(0,1) (3,3)-(0,1)", Strings);
		GameConfiguration.allowPressDot = true;
		try
		{
			Run("hold 0 1 1");
		}
		finally
		{
			GameConfiguration.allowPressDot = false;
		}
		Assert.Equal("(0,3)-(3,3)", Strings);
		Assert.Empty(Board.commandStack);
	}

	[Fact]
	public void ReplayStartsTheLevelAgain()
	{
		PlayOak1();
		// Replay after a pull restores the single starting string with an empty stack, and later
		// pulls work as usual.
		Run("pull 0 3 3 3 1 1", "click PlayScene HandleOnClickReplayButton", "wait 1");
		Assert.Equal("(0,3)-(3,3)", Strings);
		Assert.Empty(Board.commandStack);
		Run("pull 0 3 3 3 0 1");
		Assert.Equal("(0,3)-(0,1) (3,3)-(0,1)", Strings);
	}

	[Fact]
	public void HintShowsTheMoveUndoesBackToThePathAndOpensTheStoreWhenNoneIsLeft()
	{
		PlayOak1();
		int hints = Hints;
		Assert.Equal(hints.ToString(), Play.lblHintCount.text);
		Assert.True(Play.objHintCount.activeSelf);
		Assert.False(Play.objGoToStore.activeSelf);
		// The hint costs one and "show" prints the pointer near (0,1). After a pull onto (1,1),
		// which is off the hint's path, the next hint undoes back to the start before pointing
		// again.
		Run("click PlayScene HandleOnClickHintButton", "wait 1", "show");
		Assert.Equal(hints - 1, Hints);
		Assert.Equal((hints - 1).ToString(), Play.lblHintCount.text);
		Assert.Contains("hint pointer: near dot (0,1)", output.ToString());
		Run("pull 0 3 3 3 1 1", "click PlayScene HandleOnClickHintButton", "wait 2");
		Assert.Equal("(0,3)-(3,3)", Strings);
		Assert.Equal(hints - 2, Hints);
		Run("show");
		Assert.EndsWith("hint pointer: near dot (0,1)", output.ToString().Trim());
		var bounce = Play.btnHint.gameObject.AddComponent<ScaleProbe>();
		// The first off-path pull leaves the hint button's scale at 1. After an undo and the same
		// pull again, the button bounces above 1.1 and then settles back at one.
		Run("pull 0 3 3 3 1 1");
		Assert.Equal(1f, bounce.max);
		Run("click PlayScene HandleOnClickUndoButton", "pull 0 3 3 3 1 1");
		Assert.True(bounce.max > 1.1f);
		Assert.Equal(Vector3.one, bounce.transform.localScale);
		// Once all hints are spent, the count is replaced by the store shortcut, and pressing hint
		// opens StorePopup.
		while (Hints > 0)
		{
			Wallet.Use("hint");
		}
		Assert.False(Play.objHintCount.activeSelf);
		Assert.True(Play.objGoToStore.activeSelf);
		Run("click PlayScene HandleOnClickHintButton");
		Assert.True(IsOpen("StorePopup"));
	}

	[Fact]
	public void ZoomScalesTheBoardAndBackAndALoadedLevelStartsUnzoomed()
	{
		PlayOak1();
		// Zooming to 1.5 moves the dots' cached screen positions, pulls still work while zoomed,
		// and zooming out restores those exact positions.
		Assert.Equal(new Vector2(440f, 410f), Board.rtfmBoardBack.sizeDelta);
		var dot = Board.board[0, 0].dotObject;
		var before = dot.cachedScreenSpacePos;
		Run("click PlayScene HandleOnClickZoomInButton", "wait 0.5");
		Assert.Equal(1.5f, Board.transform.localScale.x, 3);
		Assert.NotEqual(before, dot.cachedScreenSpacePos);
		Run("pull 0 3 3 3 0 1");
		Assert.Equal("(0,3)-(0,1) (3,3)-(0,1)", Strings);
		Run("click PlayScene HandleOnClickZoomOutButton", "wait 0.5");
		Assert.Equal(1f, Board.transform.localScale.x, 3);
		Assert.Equal(before, dot.cachedScreenSpacePos);
		// Replay while zoomed resets the board and the mini pivot to scale 1, shows only the
		// zoom-in button, and reparents the event trigger under the scale-down transform.
		Run("click PlayScene HandleOnClickZoomInButton", "wait 0.5", "click PlayScene HandleOnClickReplayButton", "wait 1");
		Assert.Equal(1f, Board.transform.localScale.x, 3);
		Assert.Equal(1f, Play.tfmMiniCtrlPivot.localScale.x, 3);
		Assert.True(Play.btnZoomIn.gameObject.activeSelf && !Play.btnZoomOut.gameObject.activeSelf);
		Assert.Same(Play.tfmEventTriggerScaleDown, Board.eventTrigger.transform.parent);
	}
}
