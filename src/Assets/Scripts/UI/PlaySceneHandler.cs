/*
 * Runs one puzzle play screen. OnEnterView reads the game mode, package and level from the scene
 * parameter and resolves a Data.Level, from a package or from the daily puzzle. LoadLevel then
 * locks input, cycles the line colour, loads the puzzle and minimap controls, caches dot screen
 * positions and refreshes the buttons. PuzzleCtrl calls back HandleOnStep after each drawn line
 * and HandleOnClearLevel on clear. A clear saves progress, unlocks levels and grants rewards, then
 * runs CoShowClearedEffect, CoDraw and CoPostProcessShowingClearedLevel in turn, ending in the
 * clear popup. Hints are limited by lastHintIndexPossibleToShow and drawn by the looping
 * CoShowHint, while zoom and clear effects rescale the board through ScalePuzzleTo.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;
using HighlightingSystem;
using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.UI;
using BMSound;
using Data;
using SeltaVex;

using Debugger = PriveLio.Diagnostics.Debugger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Holoville.HOTween;

/// <summary>
/// Play 씬 핸들러
/// </summary>
public class PlaySceneHandler : UGUIScene
{
	/// <summary>
	/// Board control; Initialize wires its handleOnClear and handleOnStep callbacks to this
	/// handler.
	/// </summary>
	public PuzzleCtrl puzzleCtrl;
	public MiniCtrl minimapCtrl;
	public RectTransform[] rtfmGridArray;
	[System.NonSerialized]
	public int lastHintIndexPossibleToShow = -1;
	[System.NonSerialized]
	public int currentLevelIndex;
	[System.NonSerialized]
	public int moveCount;
	/// <summary>
	/// Drives the hint button's interactable state; cleared while a hint for the current board is
	/// already on screen.
	/// </summary>
	public bool isEnabledClickHint = true;
	/// <summary>
	/// Makes Initialize run only once per handler instance even though OnPreEnterView calls it on
	/// every entry.
	/// </summary>
	private bool __isInitScene;
	/// <summary>
	/// Set by HandleOnClearLevel when the hidden-level gift was just granted;
	/// CoPostProcessShowingClearedLevel reads it to show the gift popup before the clear popup.
	/// </summary>
	private bool __receivedGift;
	
	#region UI

	public UGUIButton btnReplay;
	public UGUIButton btnUndo;
	public UGUIButton btnNext;
	public UGUIButton btnHint;
	/// <summary>
	/// Bounce tween started by HintTongTong, kept so StopHintTongTong can complete it.
	/// </summary>
	private Tweener __hintButtonTweener;
	/// <summary>
	/// Tracks the current zoom state; set by the zoom handlers and ResetZoom.
	/// </summary>
	private bool __zoomIn;

	public UGUIButton btnZoomIn;
	public UGUIButton btnZoomOut;
	public GameObject objHintCount;
	public GameObject objGoToStore;
	public TextMeshProUGUI lblHintCount;

	/// <summary>
	/// Pivot of the minimap, scaled inversely to the board by ScaleMiniPuzzleTo.
	/// </summary>
	public Transform tfmMiniCtrlPivot;
	/// <summary>
	/// Parent that the puzzle's event trigger is moved under once a scale tween back to normal size
	/// completes.
	/// </summary>
	public Transform tfmEventTriggerScaleDown;
	/// <summary>
	/// Parent used for the event trigger once a zoom-in scale tween completes.
	/// </summary>
	public Transform tfmEventTriggerScaleUp;

	/// <summary>
	/// Pointer tweens created by each CoShowHint cycle; the next CoShowHint run kills all of them
	/// before starting again.
	/// </summary>
	private Queue<Tweener> tweenerQueue = new Queue<Tweener>();

	private Coroutine coLoadLevel;

	#endregion

	#region Hint

	public GameObject objHintParent;
	public GameObject objPlaySceneTutorialParent;

	private Animator __hintAnimator;
	private TrailRenderer __trailRenderer;

	/// <summary>
	/// Re-evaluated on every access by asking the resource linker for the pointer under
	/// objHintParent.
	/// </summary>
	public GameObject HintPointer { get { return SingletonMonoBehaviour<UGUIResourceLinker>.Instance.GetHintPointer(objHintParent.transform); } }
	public GameObject PlaySceneTutorialPointer { get { return SingletonMonoBehaviour<UGUIResourceLinker>.Instance.GetPlaySceneHintPointer(objPlaySceneTutorialParent.transform); } }

	/// <summary>
	/// Looked up from HintPointer on first use and cached afterwards.
	/// </summary>
	public Animator HintAnimator
	{
		get
		{
			if (__hintAnimator == null)
			{
				__hintAnimator = HintPointer.GetComponent<Animator>();
			}

			return __hintAnimator;
		}
	}

	/// <summary>
	/// Trail of the hint pointer, found among its children on first use and cached.
	/// </summary>
	public TrailRenderer HintTrailRenderer
	{
		get
		{
			if (__trailRenderer == null)
			{
				__trailRenderer = HintPointer.GetComponentInChildren<TrailRenderer>();
			}

			return __trailRenderer;
		}
	}

	/// <summary>
	/// Endpoints of the last hint passed to ShowHint, replayed by ShowHintAgain.
	/// </summary>
	private Vector3 __lastShownHintSrc;
	private Vector3 __lastShownHintDst;

	#endregion
	
	#region
	
	public Transform tfmClearEffectParent;
	public Image sprClearEffectBackground;
	public RectTransform rtfmBoardBackground;

	/// <summary>
	/// Effect objects, sequences and tweens of the clear animation; BuildNextDots fills the effect
	/// and tween lists and ClearSequences finishes and empties all three.
	/// </summary>
	private List<LineShineEffect> __effectList = new List<LineShineEffect>();
	private List<Sequence> __sequenceList = new List<Sequence>();
	private List<Tweener> __tweenList = new List<Tweener>();
	
	#endregion

	#region 

	/// <summary>
	/// Set from the "package" parameter; used for level lookups, stage names and, in daily mode,
	/// parsed for a day number after "Daily" is removed.
	/// </summary>
	protected string _currentPackageName = "Test";
	public TMPro.TextMeshProUGUI lblLevelText;
	[System.NonSerialized]
	public int gameMode;
	protected Data.Level _currentLevel;
	
	#endregion

	#region video

	public UGUIButton btnVideo;
	public Animator videoAnimator;

	#endregion
	
	#region Static

	/// <summary>
	/// Does nothing when the active handler's object is already named "PlayScene"; otherwise
	/// switches scene with the three values OnEnterView reads back.
	/// </summary>
	public static void MoveToPlayScene(int gameMode, string packageName, int levelIndex)
	{
		if (UGUIViewController.currentHandler != null && UGUIViewController.currentHandler.ObjCached.name.Equals("PlayScene"))
		{
			return;
		}
		UGUIScene.ChangeTo("PlayScene", new UGUIRoot.Parameter()
			.Set("gameMode", gameMode)
			.Set("package", packageName)
			.Set("level", levelIndex));
	}

	#endregion
	
	#region Init
	
	private void Initialize()
	{
		// Wiring the callbacks and cursor only once prevents duplicate initialisation when the
		// view is entered again.
		if (__isInitScene)
		{
			return;
		}

		__isInitScene = true;

		puzzleCtrl.Initialize(sceneMainCamera);
	    

	    	//Invoked when the level is cleared.
	    	puzzleCtrl.handleOnClear = HandleOnClearLevel;
	    
	    	//Invoked when succeeded to draw line.
	    	puzzleCtrl.handleOnStep = HandleOnStep;

		//커서 초기화
		puzzleCtrl.cursor.Initialize(sceneMainCamera, sceneMainCanvas, puzzleCtrl);
		minimapCtrl.Initialize(sceneMainCamera);

		// Starts with the hint pointer hidden and its coroutine stopped.
		HideHint();
	}
	
	#endregion

	/// <summary>
	/// Only writes a log line.
	/// </summary>
	public override void DoDataExchange()
	{
		Debug.Log("HandleOnClickHintButton");
	}

	public override void OnPreEnterView(UGUIRoot.Parameter enterParameter)
	{
		base.OnPreEnterView(enterParameter);

		// 컨트롤 초기화
		Initialize();
	}
	
	public override void OnEnterView(UGUIRoot.Parameter enterParameter)
	{
		// bgm 재생
		BMSoundHelper.StopBGMAll(true);
		BMSoundHelper.PlayBGM("2_play scene", 0);

		_currentPackageName = (string)enterParameter["package"];

		Data.Level loadLevel = null;
		// Parsed through ToString so either a boxed int or a numeric string is accepted.
		this.gameMode = int.Parse(enterParameter["gameMode"].ToString());
		switch (this.gameMode)
		{
		case 0:
			int levelIndex = int.Parse(enterParameter["level"].ToString());
			loadLevel = DataContainer<Root>.Data.FindLevel(_currentPackageName, levelIndex);
			break;

		case 1:
			loadLevel = LocalDataCenter.dailyPuzzle.currentLevel;
			break;
			
		default:
			// An invalid mode returns here, before LoadLevel and before the wallet callback is
			// subscribed.
			Debugger.Assert(false, "invalid game mode");
			return;
		}

		LoadLevel(loadLevel);
		
		// Stops, by name, any clear post-processing coroutine still running from an earlier
		// session.
		StopCoroutine("CoPostProcessShowingClearedLevel");

		// Paired with the unsubscribe in OnLeaveView so hint count changes refresh the buttons
		// only while the scene is shown.
		Wallet.itemChangedCallback += HandleOnChangedWalletItem;
	}

	/// <summary>
	/// A supplied setValue overrides CBUtility's availability check, as after a video when false is
	/// passed to disable the button whatever the check says.
	/// </summary>
	protected virtual void UpdateVideoButtonStatus(bool? setValue = null)
	{
		bool isPossibleToShowVideo = CBUtility.IsPossibleToShowVideo();
		if (setValue.HasValue)
		{
			isPossibleToShowVideo = setValue.Value;
		}
		btnVideo.ChangeInteractableTo(isPossibleToShowVideo);

		if (isPossibleToShowVideo)
		{
			videoAnimator.Play("enable");
		}
		else
		{
			videoAnimator.Play("disable");
		}
	}

	/// <summary>
	/// Only the "hint" item, matched after trimming, changes isEnabledClickHint (true whenever the
	/// count is above 0); any non-null item refreshes the undo, replay and hint buttons.
	/// </summary>
	private void HandleOnChangedWalletItem(InventoryItem item, int count)
	{
		if (item == null)
		{
			return;
		}

		switch (item.name.Trim())
		{
		case "hint":
			int hintCount = Wallet.GetItemCount("hint");
			isEnabledClickHint = hintCount > 0;
			UpdateHintButtonStatus(isEnabledClickHint);
			break;
		}

		this.CheckButtonStatus(PuzzleCtrl.ActionType.NORMAL);
	}

		/// <summary>
		/// Returns the pooled line, dot and effect objects, ends the level with a failed stage
		/// event and restores the main BGM.
		/// </summary>
		public override void OnLeaveView()
		{
			LineObject.ClearAll(true);
			DotObject.ClearAll(true);
			LineShineEffect.ClearAll(true);

			Wallet.itemChangedCallback -= HandleOnChangedWalletItem;

			LeaveLevel();
			BMSoundHelper.StopBGMAll(true);
			BMSoundHelper.PlayBGM("1_mainscene", 0);
		}

		public override void OnEscape()
		{
			// Escape is ignored while any popup is open.
			if (UGUIPopup.IsOpen())
			{
				return;
			}
			// Daily mode reports "Daily" as the previous scene; package mode reports "PlayScene".
			string prevScene = gameMode != 0 ? "Daily" : "PlayScene";
			ExitPopupHandler.ShowExitPopup(prevScene, _currentPackageName);
		}

	/// <summary>
	/// colorIndex is static, so the cycle continues across loads and instances; it starts at -1, so
	/// the first load uses colour 0. With five colours the sequence runs 0,1,2,3,4,0. Replay also
	/// calls this, so a replayed level gets a new colour.
	/// </summary>
	private void ConfigureColor()
	{
		colorIndex++;
		if (colorIndex >= UGUIResourceLinker.LINE_COLOR_COUNT)
		{
			colorIndex = 0;
		}

		puzzleCtrl.currentColorIndex = colorIndex;
		puzzleCtrl.cursor.colorIndex = colorIndex;
	}

	public void LoadLevel(Data.Level level, bool refresh = false)
	{
		_currentLevel = level;

		this.lastHintIndexPossibleToShow = -1;
		moveCount = 0;

		// Locks input for the whole load; PostProcessOfLoadLevel unlocks it only when refresh is
		// false.
		LockImpl(string.Empty);
		
		Debugger.Log("level is loaded : " + level.key + "(" + level.levelIndex + ")");

		// 컬러 설정을 위해 puzzleCtrl보다 먼저 선언했습니다.
		
		// colorIndex 증가
		ConfigureColor();

		// 게임 레벨 준비
		puzzleCtrl.LoadLevel(level, refresh);
		
		// cursor skin 맞추기
		puzzleCtrl.cursor.SetColor();

		minimapCtrl.LoadLevel(level, refresh);

		isEnabledClickHint = true;
		
	    	CheckButtonStatus(PuzzleCtrl.ActionType.NORMAL);
		
		// Forces layout so the dot positions cached in PostProcessOfLoadLevel match the final
		// canvas.
		UnityEngine.Canvas.ForceUpdateCanvases();
		
		PostProcessOfLoadLevel(refresh);
		
		currentLevelIndex = level.levelIndex;

		// A replay keeps the stage logging session already open, because HandleOnClickReplayButton
		// leaves without ending it.
		if (!refresh)
		{
			this.StartStageEvent(level);
		}

		this.SetLevelText(level);

		this.UpdateVideoButtonStatus();

		// Every load starts zoomed out, with the zoom-in button showing.
		this.ResetZoom();
	}

	private void StartStageEvent(Data.Level level)
	{
		// An open session is closed as failed before a new one starts, so a new level never
		// overlaps the previous stage event.
		this.EndStageEvent(false);
		this.StartAFEvent(level);

		string stageName = this.MakeStageName(level);
		this.__logging = true;
		DWATTHelper.startStageEvent(stageName);
	}

	/// <summary>
	/// True between a start and an end, so each started stage event is ended at most once.
	/// </summary>
	private bool __logging = false;
	protected void EndStageEvent(bool state, int starCount = -1)
	{
		if (!this.__logging)
		{
			return;
		}
		
		this.__logging = false;
		DWATTHelper.endStageEvent(state, starCount);

		if (DefineHelper.IsEditor)
		{
			UberDebug.LogChannel("stageevent", 
				string.Format("[stage:{0}], [clear:{1}]", Profile.LastStageName, state? "O" : "X"));
		}
	}

	/// <summary>
	/// One-based level number sent by EndAFEvent; it stays set after sending.
	/// </summary>
	private int? __lastPlayLevelNumber = null;
	private void StartAFEvent(Data.Level level)
	{
		this.__lastPlayLevelNumber = level.levelIndex + 1;
	}

	private void EndAFEvent()
	{
		if (!this.__lastPlayLevelNumber.HasValue)
		{
			return;
		}

		int nLevel = this.__lastPlayLevelNumber.Value;
		AFLogSender.SendClearEvent(_currentPackageName, nLevel);
	}
	
	protected virtual void SetLevelText(Data.Level level)
	{
		// Daily mode shows the puzzle name; otherwise index 2 displays as "level" and "3" on two
		// lines.
		if (gameMode == 1)
		{
			string stageName = this.GetStageNameIfDailyPuzzle();
			lblLevelText.text = stageName;
		}
		else
		{
			lblLevelText.text = string.Format("level\n{0}", (level.levelIndex + 1));
		}
	}
	
	/// <summary>
	/// One-based name, for example package "Pack" with index 4 gives "Pack_5".
	/// </summary>
	private string MakeStageName(Data.Level level)
	{
		return string.Format("{0}_{1}", _currentPackageName, (level.levelIndex + 1));
	}

	private static int colorIndex = -1;

	/// <summary>
	/// Board가 활성화된 이후에 작업할 것들
	/// </summary>
	private void PostProcessOfLoadLevel(bool animation = false)
	{
		// The board uses the animation flag but the minimap never animates; the caching calls must
		// come before ReCalculatePuzzleMeter, which reads those cached positions.
		puzzleCtrl.PostProcessOfLoadLevel(animation);
		minimapCtrl.PostProcessOfLoadLevel(false);
		puzzleCtrl.CachingDotScreenPos();
		minimapCtrl.CachingDotScreenPos();

		ReCalculatePuzzleMeter();
		
		if (!animation)
		{
			UnlockImpl();
		}
	}

	// 점이 생성되는 위치의 간격을 구해 다시 보정한다.
	private void ReCalculatePuzzleMeter()
	{
		// Measures the screen-space distance between dots [0,0] and [0,1] and stores it in the
		// global PUZZLE_METER, so touch sizing follows the current board scale.
		Vector3 dotPos1 = puzzleCtrl.board.dotArray[0, 0].dotObject.cachedScreenSpacePos;
		Vector3 dotPos2 = puzzleCtrl.board.dotArray[0, 1].dotObject.cachedScreenSpacePos;
		Constants.PlayScene.PUZZLE_METER = Vector2.Distance(dotPos1, dotPos2);
	}

	public void LeaveLevel(bool isClear = false, bool sendStageEvent = true)
	{
		this.lastHintIndexPossibleToShow = -1;

		puzzleCtrl.ProcessLeaveOrClear();
		minimapCtrl.ProcessLeaveOrClear();

		if (sendStageEvent)
		{
			// A clear reports star count 1; a leave without clear reports -1.
			this.EndStageEvent(isClear, isClear ? 1 : -1);
		}
	}

	public void HandleOnClickSettingButton()
	{
		// Clears the cursor so a half-drawn line does not remain under the popup.
		puzzleCtrl.ClearCursor();
		
		Debug.Log("HandleOnClickSettingButton");
		UGUIPopup.ShowPopup("SettingPopup", new UGUIRoot.Parameter()
			.Set("isPlayScene", true)
			.Set("lastPlayPackageName", _currentPackageName)
			.Set("lastPlayLevelIndex", currentLevelIndex)
			.Set("playSceneGameMode", gameMode));
	}

	public void HandleOnClickUndoButton()
	{
		puzzleCtrl.ClearCursor();
		HideHint();

		puzzleCtrl.Undo();
	}

	public void HandleOnClickVideoButton()
	{
		// Input stays locked while the ad plays; the callback unlocks it, grants a hint on success
		// and disables the video button whether or not the ad succeeded.
		this.LockImpl();

		CBUtility.ShowVideo("playscene.videobutton", delegate(bool success)
			{
				this.UnlockImpl();
				if (success)
				{
					this.HandleOnEarnHint(); 
					UGUIPopup.ShowPopup("HintPopup", null); 
				}
				this.UpdateVideoButtonStatus(false);
			});
	}

	private void HandleOnEarnHint()
	{
		DWATTHelper.logEvent("UseVideoAds", "Complete", "");
		CBUtility.Gain("hint", 1);
	}

	public void HandleOnClickReplayButton()
	{
		// LoadLevel resets the hint allowance to -1, so it is saved here and restored after the
		// reload, letting an already purchased hint show again on the fresh board.
		int previousHintDataIndex = this.lastHintIndexPossibleToShow;

		puzzleCtrl.ClearCursor();
		HideHint();

		Debug.Log("HandleOnClickReplayButton");

		LockImpl();
		
		LeaveLevel(false, false);

		Data.Level loadLevel = null;
		if (this.gameMode == 0)
		{
			loadLevel = DataContainer<Root>.Data.FindLevel(_currentPackageName, currentLevelIndex);
		}
		else
		{
			loadLevel = LocalDataCenter.dailyPuzzle.currentLevel;
		}
		
		LoadLevel(loadLevel, true);
		
		BMSoundHelper.Play("13_refresh");

	    	CheckButtonStatus(PuzzleCtrl.ActionType.NORMAL);
		
		this.lastHintIndexPossibleToShow = previousHintDataIndex;
		// False prevents an undo, because the freshly loaded board needs none.
		this.ProcessUseHint(false);
	}

	public void HandleOnClickHintButton()
	{
		BMSoundHelper.Play("10_hint_use");

		var hintCount = Wallet.GetItemCount("hint");
		// With no hints left the store opens instead and nothing is spent.
		if (hintCount < 1)
		{
			UGUIPopup.ShowPopup("StorePopup");
			return;
		}
		
		// The hint is spent before the index is calculated; a failed Wallet.Use leaves everything
		// unchanged.
		bool succeededUsingHint = this.UseHint();
		if (!succeededUsingHint)
		{
		    	return;	
		}
	    
		isEnabledClickHint = false;
		CheckButtonStatus(PuzzleCtrl.ActionType.NORMAL);

		int hintDataIndex = this.PreCalculateHintDataIndex();
		
		// 누른 시점의 hintDataIndex보다 전으로 돌아가지만, 
		// 2번 hint를 사용한 경우에만 되돌아가는 것을 제한한다.
		this.lastHintIndexPossibleToShow = Mathf.Max(this.lastHintIndexPossibleToShow, hintDataIndex + Constants.PlayScene.SHOW_HINT_NUMBER - 1);
		this.lastHintIndexPossibleToShow = Mathf.Clamp(this.lastHintIndexPossibleToShow, 0, puzzleCtrl.solution.hintDataList.Count - 1);

		// 힌트사용 애니메이션 처리를 위해 파라미터를 추가했습니다.
		ProcessUseHint(true);
	}

	/// <summary>
	/// Shows only the zoom-in button and returns the board and minimap pivot to scale 1 with a
	/// duration of -1.
	/// </summary>
	protected virtual void ResetZoom()
	{
		__zoomIn = false;
		CBUtility.SetActiveOptimizely(btnZoomIn.gameObject, true);
		CBUtility.SetActiveOptimizely(btnZoomOut.gameObject, false);

		ScalePuzzleTo(false, Vector3.one, -1);
		ScaleMiniPuzzleTo(Vector3.one, -1);
	}
	
	public void HandleOnClickZoomInButton()
	{
		__zoomIn = true;
		CBUtility.SetActiveOptimizely(btnZoomIn.gameObject, false);
		CBUtility.SetActiveOptimizely(btnZoomOut.gameObject, true);
		
		Vector3[] arrCorner = new Vector3[4];
		rtfmBoardBackground.GetWorldCorners(arrCorner);
		// Width is the x distance between world corners 0 and 2 returned by GetWorldCorners.
		float fBoardWidth = Mathf.Abs(arrCorner[2].x - arrCorner[0].x);
		
		Vector3[] arrScreenCorner = SingletonMonoBehaviour<UGUIRoot>.Instance.GetScreenWorldCornerCameraSpace();
		float fScreenWidth = Mathf.Abs(arrScreenCorner[2].x - arrScreenCorner[0].x);

		float max = fScreenWidth / fBoardWidth;
		// Targets 1.5 but is capped by the screen-to-board ratio: a ratio of 1.25 gives 1.25.
		// Because Mathf.Clamp tests the upper bound second, a ratio below 1 returns the ratio
		// itself.
		float fScale = Mathf.Clamp(1.5f, 1f, max);
		ScalePuzzleTo(true, new Vector3(fScale, fScale, 1f), 0.3f);
		// The minimap scales inversely, so a board scale of 1.25 gives a minimap scale of 0.8.
		ScaleMiniPuzzleTo(new Vector3(1f / fScale, 1f / fScale, 1f), 0.3f);
	}

	public void HandleOnClickZoomOutButton()
	{
		__zoomIn = false;
		CBUtility.SetActiveOptimizely(btnZoomIn.gameObject, true);
		CBUtility.SetActiveOptimizely(btnZoomOut.gameObject, false);
		
		ScalePuzzleTo(false, Vector3.one, 0.3f);
		ScaleMiniPuzzleTo(Vector3.one, 0.3f);
	}

	private int PreCalculateHintDataIndex()
	{
		int hintDataIndex = -1;
		// Simulates the solution from the current board to find the next hint index; an unsolvable
		// board yields 0.
		bool isPossibleToClear = puzzleCtrl.solution.Simulation(puzzleCtrl.board, out hintDataIndex, false);

		if (isPossibleToClear == false)
		{
			return 0;
		}

		return hintDataIndex;
	}

	public bool ProcessUseHint(bool undoIfIsImpossibleToClear = true)
	{
		puzzleCtrl.ClearCursor();
		HideHint();
		
		// undo처리가 필요한지 확인
		int hintDataIndex = -1;
		
		// HintData index를 얻음
		var isPossibleToClear = puzzleCtrl.solution.Simulation(puzzleCtrl.board, out hintDataIndex, false);

		if (isPossibleToClear == false)
		{
			// Callers that only refresh the display pass false, so an unsolvable board returns
			// false without an undo.
			if (undoIfIsImpossibleToClear == false)
			{
				return false;
			}

			// Returns true right away, although the hint appears later from the undo callback.
			ProcessUndoAndShowHint();
			return true;
		}

		bool isPossibleToShowHint = this.IsPossibleToShowHint(hintDataIndex);
		if (!isPossibleToShowHint)
		{
			return false;
		}

		int width = puzzleCtrl.board.width;
		Data.HintData hintData = puzzleCtrl.solution.hintDataList[hintDataIndex];
		// Dot indices are flat; with width 4, index 9 maps to x 1, y 2.
		Dot srcDot1 = puzzleCtrl.board[hintData.srcDotIndex1 % width, hintData.srcDotIndex1 / width];
		Dot srcDot2 = puzzleCtrl.board[hintData.srcDotIndex2 % width, hintData.srcDotIndex2 / width];
		Dot dstDot = puzzleCtrl.board[hintData.dstDotIndex % width, hintData.dstDotIndex / width];
		// The pointer starts at the midpoint of the two source dots and moves to the destination
		// dot.
		Vector3 src = srcDot1.dotObject.TfmCached.position + srcDot2.dotObject.TfmCached.position;
		src *= 0.5f;
		Vector3 dst = dstDot.dotObject.TfmCached.position;

		ShowHint(src, dst);
		
		return true;
	}

	private bool IsPossibleToShowHint(int currentHintDataIndex)
	{
		// A hint is shown only when its index lies in 0..lastHintIndexPossibleToShow.
		if (currentHintDataIndex < 0)
		{
			return false;
		}

		if (currentHintDataIndex > lastHintIndexPossibleToShow)
		{
			return false;
		}

		return true;
	}
    
	private void ProcessUndoAndShowHint()
	{
		// Locks input for the undo; CallOnEndUndoProcess refreshes the buttons once the undo
		// finishes.
		LockImpl();

		Action CallOnEndUndoProcess = () => CheckButtonStatus(PuzzleCtrl.ActionType.NORMAL);
		// Applies the same widening and clamping as HandleOnClickHintButton, using the index
		// PuzzleCtrl reports after undoing, and then draws that hint.
		Action<int> CallOnNextDotFound = (hintDataIndex) =>
		{
			this.lastHintIndexPossibleToShow = Mathf.Max(this.lastHintIndexPossibleToShow,
				hintDataIndex + Constants.PlayScene.SHOW_HINT_NUMBER - 1);
			this.lastHintIndexPossibleToShow = Mathf.Clamp(this.lastHintIndexPossibleToShow, 0,
				puzzleCtrl.solution.hintDataList.Count - 1);
			
			bool isPossible = this.IsPossibleToShowHint(hintDataIndex);
			if (!isPossible)
			{
				return;
			}

			int width = puzzleCtrl.board.width;
			Data.HintData hintData = puzzleCtrl.solution.hintDataList[hintDataIndex];
			Dot srcDot1 = puzzleCtrl.board[hintData.srcDotIndex1 % width, hintData.srcDotIndex1 / width];
			Dot srcDot2 = puzzleCtrl.board[hintData.srcDotIndex2 % width, hintData.srcDotIndex2 / width];
			Dot dstDot = puzzleCtrl.board[hintData.dstDotIndex % width, hintData.dstDotIndex / width];
			Vector3 src = srcDot1.dotObject.TfmCached.position + srcDot2.dotObject.TfmCached.position;
			src *= 0.5f;
			Vector3 dst = dstDot.dotObject.TfmCached.position;

			ShowHint(src, dst);
		};
		
		puzzleCtrl.UndoWithoutAnimation(CallOnEndUndoProcess, CallOnNextDotFound);
	}

	public void ShowHintAgain()
	{
		// Before any ShowHint call both stored points are Vector3.zero.
		this.ShowHint(this.__lastShownHintSrc, this.__lastShownHintDst);
	}
	
	public void ShowHint(Vector3 src, Vector3 dst)
	{
		this.__lastShownHintSrc = src;
		this.__lastShownHintDst = dst;

		// StartCoroutine by name takes one argument, so both points are packed into a parameter
		// map.
		UGUIRoot.Parameter param = new UGUIRoot.Parameter() { paramMap = new Dictionary<string, object>()
		{
			{"dst", dst},
			{"src", src}
		}};
		
		// Starting by name lets this StopCoroutine and HideHint cancel the previous endless loop.
		StopCoroutine("CoShowHint");
		StartCoroutine("CoShowHint", param);
	}

	IEnumerator CoShowHint(UGUIRoot.Parameter parameter)
	{
		Vector3 dst = (Vector3) parameter["dst"];
		Vector3 src = (Vector3) parameter["src"];

		// Kills every pointer tween left from earlier cycles before placing the pointer.
		while (tweenerQueue.Count > 0)
		{
			Tweener tw = tweenerQueue.Dequeue();
			HOTween.Kill(tw);


		}

		CBUtility.SetActiveOptimizely(objHintParent, true);
		CBUtility.SetActiveOptimizely(HintPointer, true);

		Transform tfmTarget = HintPointer.transform;

		// Pointer 초기화
		tfmTarget.position = src;

		// Waits a frame after placing the pointer at src so the trail does not streak from its old
		// position.
		yield return new WaitForEndOfFrame();

		
		float duration = 1f;

		// Pointer 라인 그리기
		while (true)
		{
			HintTrailRenderer.enabled = true;
			// Restarts the pointer animation from time 0 on every cycle.
			HintAnimator.Play("play", 0, 0);

			// 라인뿌리기 완료후 
			tfmTarget.position = src;
			Tweener tw = HOTween.To(tfmTarget, duration, new TweenParms().Prop("position", dst));

			tweenerQueue.Enqueue(tw);

			yield return new WaitForSeconds(duration);

			HintTrailRenderer.enabled = false;

			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// 힌트 사용 (True를 리턴하면 힌트 사용 성공)
	/// </summary>
	private bool UseHint()
	{
		// The result decides whether HandleOnClickHintButton goes on to widen the hint window.
		return Wallet.Use("hint");
	}

	public virtual void HideHint()
	{
		CBUtility.SetActiveOptimizely(objHintParent, false);
		CBUtility.SetActiveOptimizely(HintPointer, false);
		// Stopping the coroutine leaves queued tweens in place; the next CoShowHint kills them.
		StopCoroutine("CoShowHint");
	}

	public void HandleOnClickBackButton()
	{
		puzzleCtrl.ClearCursor();
		
		// Package mode returns to the level list of the current package; daily mode returns to the
		// main scene with the daily popup.
		if (this.gameMode == 0)
		{
			LevelSceneHandler.MoveToLevelScene(this._currentPackageName);
		}
		else
		{
			MainSceneHandler.MoveToMainSceneWithDailyPuzzlePopup();
		}
	}

	public void HandleOnStep(PuzzleCtrl.ActionType actionType)
	{
		if (actionType == PuzzleCtrl.ActionType.NORMAL)
		{
			// Only NORMAL steps count as moves.
			moveCount += 1;
		}
		
		//모든 버튼 활성화
		HideHint();
		isEnabledClickHint = true;

		//만약 undo해서 시점이 돌아간다면 막아준다.
		if (ProcessUseHint(false))
		{
			isEnabledClickHint = false;
		}

	    CheckButtonStatus(actionType);
		if (actionType == PuzzleCtrl.ActionType.NORMAL)
		{
			HintTongTong();
		}
	}

	public virtual void CheckButtonStatus(PuzzleCtrl.ActionType actionType)
	{
		// Undo and replay are enabled only while the command stack holds at least one move.
		btnUndo.ChangeInteractableTo(puzzleCtrl.commandStack.Count > 0);
		btnReplay.ChangeInteractableTo(puzzleCtrl.commandStack.Count > 0);

		this.UpdateHintButtonStatus(this.isEnabledClickHint);
	}

	public virtual void UpdateHintButtonStatus(bool enableHintButton)
	{
		btnHint.ChangeInteractableTo(enableHintButton);

		// With no hints the store badge replaces the count label.
		int itemCount = Wallet.GetItemCount("hint");
		if (itemCount < 1)
		{
			CBUtility.SetActiveOptimizely(objHintCount, false);
			CBUtility.SetActiveOptimizely(objGoToStore, true);
		}
		else
		{
			CBUtility.SetActiveOptimizely(objHintCount, true);
			CBUtility.SetActiveOptimizely(objGoToStore, false);
			lblHintCount.text = itemCount.ToString();
		}
	}

	private string GetStageNameIfDailyPuzzle()
	{
		int day;
		// "Daily12" becomes "12" and indexes dailyPuzzle; a name that does not parse gives an
		// empty string.
		string parsingPackageName = this._currentPackageName.Replace("Daily", string.Empty);
		if (!int.TryParse(parsingPackageName, out day))
		{
			return string.Empty;
		}
		return DataContainer<Root>.Data.dailyPuzzle[day].dailyPuzzleName;
	}

	private int GetDifficultyIfDailyPuzzle()
	{
		int day;
		// Returns the parsed day number, or -1 when parsing fails.
		string parsingPackageName = this._currentPackageName.Replace("Daily", string.Empty);
		if (!int.TryParse(parsingPackageName, out day))
		{
			return -1;
		}
		return day;
	}

	/// <summary>
	/// 레벨이 클리어 되었을 때 호출됩니다.
	/// </summary>
	public virtual void HandleOnClearLevel()
	{
		// Stops any hint button bounce before the clear sequence starts.
		this.StopHintTongTong();

		this.EndAFEvent();

		puzzleCtrl.ClearCursor();
		this.EndStageEvent(true, 1);

		// Daily clears award one hint and are recorded through ClearStage, with the difficulty
		// read first. After the clear popup, a clear status of 1 offers the play-more popup, which
		// reloads the daily level or returns to the main scene. This branch returns before package
		// progress, gifts and the clear effect.
		if (this.gameMode == 1)
		{
			StopCoroutine("CoShowClearedEffect");
			CBUtility.Gain("hint", 1);
			int difficulty = LocalDataCenter.dailyPuzzle.lastSelectedDifficulty;
			LocalDataCenter.dailyPuzzle.ClearStage();
			DailyPuzzleClearPopupHandler.OpenDailyClearPopup(difficulty, delegate(UGUIRoot.Parameter param)
			{
				if (LocalDataCenter.dailyPuzzle.currentLevelClearStatus == 1)
				{
					DailyPuzzlePlayMorePopupHandler.OpenDailyPuzzlePlayMorePopup(delegate(UGUIRoot.Parameter parameter)
					{
						bool hasThisStageAnswer = (bool) parameter["bool"];
						if (!hasThisStageAnswer)
						{
							puzzleCtrl.ClearCursor();
							MainSceneHandler.MoveToMainSceneWithDailyPuzzlePopup();
						}
						else
						{
							LeaveLevel(true, true);
							LoadLevel(LocalDataCenter.dailyPuzzle.currentLevel);
						}
					});
				}
				else
				{
					puzzleCtrl.ClearCursor();
					MainSceneHandler.MoveToMainSceneWithDailyPuzzlePopup();
				}
			});
			
			return;
		}

		if (this._currentLevel != null)
		{
			// For example package "Pack" at index 3 logs
			// "key.retentionEstimate.clearlevel_Pack_3".
			string key = string.Format("key.retentionEstimate.clearlevel_{0}_{1}",
				this._currentPackageName, this._currentLevel.levelIndex);
			LocalDataCenter.funnelAnalytics.LogEvent(key);
		}
		
		// 최초 클리어인지 저장
		bool wasCleared = this._currentLevel.record.isCleared;

		// 클리어 처리
		this._currentLevel.record.isCleared = true;
		this._currentLevel.SaveContext();
		
		// 다음 레벨 언락 처리 및 저장
		Package package = DataContainer<Root>.Data.FindPackage(_currentPackageName);
		// For the last level of a package, the next package on the same page becomes the next
		// level to play, if it is unlocked; after the last package on the page nothing is set.
		if (_currentLevel.levelIndex == package.levelArray.Length - 1)
		{
			int page = package.page;
			Package[] packArray = DataContainer<Root>.Data.GetPackageByPage(page);
			int packageIndex = Array.FindIndex(packArray, (pack) => pack == package);
			++packageIndex;

			// 클리어 팩이 대륙의 연결이 아닌 경우, 다음 팩 0번째 레벨을 완료
			bool isThisPackageEndOfContinent = packageIndex >= packArray.Length;
			if (!wasCleared && !isThisPackageEndOfContinent)
			{
				Package nextPackage = packArray[packageIndex];
				Data.Level nextLevel = nextPackage.levelArray[0];
				if (!nextPackage.record.isLocked)
				{
					LocalDataCenter.nextPlayLevel.SetNextLevel(true, nextPackage, nextLevel);
				}
			}
		}
		else
		{
			Data.Level nextLevel = package.levelArray[_currentLevel.levelIndex + 1];
			if (!wasCleared)
			{
				LocalDataCenter.nextPlayLevel.SetNextLevel(true, package, nextLevel);
			}
		}

		// Unlocks the following level in the same package on every clear, not only the first;
		// currentLevelIndex equals _currentLevel.levelIndex here because LoadLevel set it.
		bool hasNextLevel = currentLevelIndex + 1 < package.levelArray.Length;
		if (hasNextLevel)
		{
			UnlockNextLevel(package, currentLevelIndex + 1);
		}
		
		// 히든 레벨 보상 처리
		__receivedGift = false;
		// The hidden-level gift is granted once; the saved record flag blocks it on later clears.
		if (this._currentLevel != null && this._currentLevel.canBeReceivedGift && !this._currentLevel.record.isReceivedGift)
		{
			this._currentLevel.record.isReceivedGift = true;
			this._currentLevel.SaveContext();

			CBUtility.Gain("hint", 1);
			__receivedGift = true;
		}

		// 업적 처리
		LocalDataCenter.achievementReporter.ReportAllAchievement();
		LocalDataCenter.leaderboardReporter.ReportAllLeaderboard();
		LocalDataCenter.levelUnlocker.UpdateLevelLockingStatus();
		LocalDataCenter.packageUnlocker.UpdatePackageLockingStatus();
		LocalDataCenter.packageUnlocker.UpdatePackageClearStatus();
		
		// 리포트
		LocalDataCenter.achievementReporter.ReportAllAchievement();
		LocalDataCenter.leaderboardReporter.ReportAllLeaderboard();
		// Data is pushed to the remote database only while the Facebook/Firebase login is
		// connected.
		if (LocalDataCenter.facebookAuthWithFirebase.Connected)
		{
			LocalDataCenter.realtimeDB.SendDataToRemote();
		}

		StopCoroutine("CoShowClearedEffect");
		// Restarted by name so a repeated clear does not run two effects at once.
		StartCoroutine("CoShowClearedEffect");
	}

	IEnumerator CoReceiveHint()
	{
		// 선물 획득 팝업
		UGUIPopup.ShowPopup("HintPopup", null);
		var waitFrame = new WaitForEndOfFrame();
		// Polls once per frame until every popup is closed, so the clear popup never opens over
		// the gift popup.
		while (UGUIPopup.IsOpen())
		{
			yield return waitFrame;
		}
	}

	IEnumerator CoPostProcessShowingClearedLevel()
	{
		// 화면 터치 잠금
		LockImpl(string.Empty);
		
		if (this.__receivedGift)
		{
			yield return StartCoroutine("CoReceiveHint");
		}

		Package pack = DataContainer<Root>.Data.FindPackage(_currentPackageName);
		// After the last level of the package, a PACKAGE-style popup with no replay offers only a
		// return to the package scene.
		if (currentLevelIndex + 1 >= pack.levelArray.Length)
		{
			System.Action action = delegate()
			{
				this.LeaveLevel(true, true);
				PackageSceneHandler.MoveToPackageScene(PackageSceneHandler.LastSelectedPage);
			};

			var param = new UGUIRoot.Parameter() { paramMap = new Dictionary<string, object>()
			{
				{"replay", null},
				{"next", action},
				{"levelIndex", 0},
				{"packageName", this._currentPackageName},
				{"style", ClearPopupHandler.Style.PACKAGE},
			}};
			UGUIPopup.ShowPopup("ClearPopup", param, this.HandleOnCloseClearPopup);
			yield break;
		}

		// Captured before the increment below, so after clearing index 2, replay reloads 2 while
		// next and the popup use 3.
		int replayLevelIndex = currentLevelIndex;
		System.Action handleOnClickReplay = delegate()
		{
			this.LeaveLevel(true, true);
			this.LoadLevel(DataContainer<Root>.Data.FindLevel(this._currentPackageName, replayLevelIndex));
		};

		System.Action handleOnClickNext = delegate()
		{
			BMSoundHelper.Play("11_nextlevel");
			this.LeaveLevel(true, true);
			
			Data.Level nextLevel = DataContainer<Root>.Data.FindLevel(this._currentPackageName, this.currentLevelIndex);
			this.LoadLevel(nextLevel);
		};

		currentLevelIndex++;

		var param2 = new UGUIRoot.Parameter() { paramMap = new Dictionary<string, object>()
		{
			{"replay", handleOnClickReplay},
			{"next", handleOnClickNext},
			{"levelIndex", currentLevelIndex},
			{"packageName", this._currentPackageName},
			{"style", ClearPopupHandler.Style.LEVEL},
		}};

		UGUIPopup.ShowPopup("ClearPopup", param2, this.HandleOnCloseClearPopup);
	}
    
	public static void UnlockNextLevel(Package pack, int index)
	{
		// Saves only when the level was locked; callers check that the index is in range.
		if (pack.levelArray[index].record.isLocked)
		{
			pack.levelArray[index].record.isLocked = false;
			pack.levelArray[index].SaveContext();
		}
	}

	private void HandleOnCloseClearPopup(UGUIRoot.Parameter parameter)
	{
		// Fades out and hides the dark clear background once the clear popup closes.
		SetBackgroundTransparent(false);
	}
	
	private void SetBackgroundTransparent(bool isTransparent)
	{
		if (isTransparent)
		{
			// Darkens by activating the background at alpha 0 and tweening to 0.5 alpha over half
			// a second; hiding tweens back to 0 and deactivates it on completion.
			CBUtility.SetActiveOptimizely(sprClearEffectBackground.gameObject, true);
			sprClearEffectBackground.color = new Color(0, 0, 0, 0);
			HOTween.To(sprClearEffectBackground, 0.5f, "color", new Color(0, 0, 0, 0.5f));
		}
		else
		{
			TweenParms param = new TweenParms().Prop("color", new Color(0, 0, 0, 0))
				.OnComplete(delegate()
				{
					CBUtility.SetActiveOptimizely(sprClearEffectBackground.gameObject, false);
				});
			HOTween.To(sprClearEffectBackground, 0.5f, param);
		}
	}
	
	IEnumerator CoShowClearedEffect()
	{
		// A tap anywhere skips the rest of the effect through StopClearedEffectImmediately.
		SingletonMonoBehaviour<EventCallbackManager>.Instance.RegisterGlobalCurtainClickEvent(StopClearedEffectImmediately);
	
		SetBackgroundTransparent(true);
		yield return new WaitForSeconds(0.5f);
		
		Vector3[] boardCornerArray = new Vector3[4];
		rtfmBoardBackground.GetWorldCorners(boardCornerArray);
		float boardLength = Mathf.Abs(boardCornerArray[2].x - boardCornerArray[0].x);
        
		Vector3[] screenCornerArray = SingletonMonoBehaviour<UGUIRoot>.Instance.GetScreenWorldCornerCameraSpace();
		float screenLength = Mathf.Abs(screenCornerArray[2].x - screenCornerArray[0].x);
        
		// The measured board width already includes the current scale, so multiplying by
		// localScale.x measures the limit against the unscaled board: a board measuring 10 at
		// scale 1.25 on a 10-wide screen gives 1.25.
		float max = screenLength / boardLength * puzzleCtrl.transform.localScale.x;
		float scale = Mathf.Clamp(1.5f, 1f, max);
        
		ScalePuzzleTo(true, new Vector3(scale, scale, 1f), 0.3f);

		BMSoundHelper.Play("15_clear_level");

		yield return new WaitForSeconds(0.3f);
		// Started by name so StopClearedEffectImmediately can stop it.
		yield return base.StartCoroutine("CoDraw");
		yield return new WaitForSeconds(0.7f);

		// PlayScreenTutorialPointer returns false, so the sequence always goes on to cleanup.
		bool isStartedTutorial = PlayScreenTutorialPointer();
		if (isStartedTutorial)
		{
			yield break;
		}

		ClearScreenTutorial();

		ClearSequences();
        
		ScalePuzzleTo(false, Vector3.one, 0.3f);

		yield return new WaitForSeconds(0.3f);
		
		// Drops the skip callback before post-processing so a later tap does not restart it.
		SingletonMonoBehaviour<EventCallbackManager>.Instance.Clear();
		StopCoroutine("CoPostProcessShowingClearedLevel");
		StartCoroutine("CoPostProcessShowingClearedLevel");
	}

	private bool PlayScreenTutorialPointer()
	{
		// Always false, so no tutorial pointer interrupts the clear effect.
		return false;
	}
	
	private void ClearScreenTutorial()
	{
		CBUtility.SetActiveOptimizely(objPlaySceneTutorialParent, false);
	}
	
	private void ClearSequences()
	{
		// Effects are abandoned and tweens completed before they are killed, so every object ends
		// in its final state; null entries are skipped.
		__effectList.ForEach(delegate(LineShineEffect effect)
		{
			effect.Abandon(true);
		});
		__effectList.Clear();

		__sequenceList.ForEach(delegate(Sequence seq)
		{
			if (seq != null)
			{
				HOTween.Complete(seq);
				HOTween.Kill(seq);
			}
		});
		__sequenceList.Clear();

		__tweenList.ForEach(delegate(Tweener tween)
		{
			if (tween != null)
			{
				HOTween.Complete(tween);
				HOTween.Kill(tween);
			}
		});
		__tweenList.Clear();
	}
	
	private void StopClearedEffectImmediately()
	{
		// Stores 0 under the skip-clear-screen tutorial key when the player skips.
		PlayerPrefsHelper.intValue["key.tutorial.skipclearscreen"] = 0;
        
		// Runs the same cleanup as the normal end of CoShowClearedEffect without its waits, then
		// starts the post-processing.
		StopCoroutine("CoShowClearedEffect");
		StopCoroutine("CoDraw");
		SingletonMonoBehaviour<EventCallbackManager>.Instance.Clear();
		
		ClearSequences();
		ScalePuzzleTo(false, Vector3.one, 0.3f);
		
		ClearScreenTutorial();
        
		StopCoroutine("CoPostProcessShowingClearedLevel");
		StartCoroutine("CoPostProcessShowingClearedLevel");
	}

	private void ScaleMiniPuzzleTo(Vector3 scale, float duration)
	{
		// Tweens the minimap pivot's local scale over the given duration.
		HOTween.To(tfmMiniCtrlPivot, duration, "localScale", scale);
	}

	private void ScalePuzzleTo(bool zoomIn, Vector3 scale, float duration)
	{
		// Only the board tween has callbacks. OnUpdate re-caches dot screen positions every frame
		// so touch hit-testing follows the scaling board; OnComplete recomputes PUZZLE_METER and
		// reparents the event trigger by zoom direction.
		TweenParms param = new TweenParms()
			.OnUpdate(delegate()
		{
			puzzleCtrl.CachingDotScreenPos();
		})
		.OnComplete(delegate()
		{
			// 보드판 스케일링에 따라 터치되는 사이즈 조절
			this.ReCalculatePuzzleMeter();

			if (zoomIn)
			{
				puzzleCtrl.eventTrigger.transform.SetParent(tfmEventTriggerScaleUp);
			}
			else
			{
				puzzleCtrl.eventTrigger.transform.SetParent(tfmEventTriggerScaleDown);
			}
		})
		.Prop("localScale", scale);
				
		HOTween.To(puzzleCtrl.transform, duration, param);
		// The fixed dot grid and the event trigger scale with the same duration so they stay
		// aligned with the board.
		HOTween.To(puzzleCtrl.rtfmFixedDotGrid, duration, "localScale", scale);
		HOTween.To(puzzleCtrl.eventTrigger.transform, duration, "localScale", scale);
	}

	/// <summary>
	/// Groups lines by x + (height - 1 - y), a diagonal index that is 0 at the top-left dot; with
	/// height 3, dot (1,0) falls in group 3. A line appears in the groups of both its dots.
	/// </summary>
	Dictionary<int, List<Line>> CollectLineEffectOrder(Board board)
	{
		Dictionary<int, List<Line>> resultMap = new Dictionary<int, List<Line>>();
		for (int y = board.height - 1; y > -1; y--)
		{
			for (int x = 0; x < board.width; x += 1)
			{
				int slidingCount = board.height - y - 1;
				int currentIndex = x + slidingCount;

				List<Line> lineList = board.allLineList.FindAll(
					(Line line) =>
					{
						if (line.dot1.x == x && line.dot1.y == y)
						{
							return true;
						}
					
						if (line.dot2.x == x && line.dot2.y == y)
						{
							return true;
						}

						return false;
					});

				if (lineList.Count < 1)
				{
					// 라인이 없는 점
					continue;
				}

				if (!resultMap.ContainsKey(currentIndex))
				{
					resultMap.Add(currentIndex, new List<Line>());
				}
				lineList.ForEach((Line line) =>
				{
					resultMap[currentIndex].Add(line);
				});
			}
		}
		return resultMap;
	}

	IEnumerator CoDraw()
	{
		float waitTime = 0f;
		// Works on a copy so the board's line list is untouched. Each BuildNextDots call removes
		// at least the line it starts from, so the loop ends, then waits for the longest delay
		// returned.
		List<Line> lineList = new List<Line>(puzzleCtrl.board.allLineList);
		while (lineList.Count > 0)
		{
			waitTime = Mathf.Max(waitTime, BuildNextDots(lineList));
		}
		yield return new WaitForSeconds(waitTime);
	}

	float BuildNextDots(List<Line> lineList)
	{
		float maxDelay = 0f;
		
		// Picks a random line and a random end of it as the start of a breadth-first spread.
		int index = UnityEngine.Random.Range(0, lineList.Count);
		int randDirection = UnityEngine.Random.Range(0, 2);
		Dot dot = randDirection > 0 ? lineList[index].dot1 : lineList[index].dot2;

		List<Dot> dotList = new List<Dot>() { dot };
		List<List<DoublePoint<Vector3, Vector3>>> resultList = new List<List<DoublePoint<Vector3, Vector3>>>();
		// Each wave takes every remaining line that touches the current frontier and records one
		// segment per line; the far ends form the next frontier. The walk stops when a wave finds
		// nothing, which ends this connected group of lines.
		while (lineList.Count > 0)
		{
			List<DoublePoint<Vector3, Vector3>> currentPosList = new List<DoublePoint<Vector3, Vector3>>();
			List<Dot> willBeAddedDotList = new List<Dot>();
			dotList.ForEach((Dot srcDot) =>
			{
				List<Line> lineForSearch = lineList.FindAll((Line line) =>
				{
					return line.dot1.Equals(srcDot) || line.dot2.Equals(srcDot);
				});
				lineForSearch.ForEach((Line find) =>
					{
						lineList.Remove(find);
						// originDot is the end of the line that is not srcDot.
						Dot originDot = !find.dot1.Equals(srcDot) ? find.dot1 : find.dot2;
						currentPosList.Add(new DoublePoint<Vector3, Vector3>(srcDot.dotObject.TfmCached.position,
							originDot.dotObject.TfmCached.position));
						willBeAddedDotList.Add(originDot);
					});
			});

			// 라인을 찾는 것을 실패 한 상황
			if (willBeAddedDotList.Count < 1)
			{
				Debug.Log("search failed");
				break;
			}

			dotList.Clear();
			willBeAddedDotList.ForEach((Dot willBeAdded) =>
			{
				dotList.Add(willBeAdded);
			});
			resultList.Add(currentPosList);
		}

		// 자연스럽게 동그랗게 보이도록 추가
		for (int i = 0; i < resultList.Count; i++)
		{
			List<DoublePoint<Vector3, Vector3>> posList = resultList[i];
			posList.ForEach((DoublePoint<Vector3, Vector3> pos) =>
			{
				// One effect per segment, moving from its start to its end over 0.25 s, delayed
				// 0.25 s per wave.
				LineShineEffect lineObj = LineShineEffect.GetOrCreateItem("effect", tfmClearEffectParent);
				__effectList.Add(lineObj);
				
				lineObj.TfmCached.position = pos.item1;
				TweenParms param = new TweenParms()
					.Prop("position", pos.item2)
					.Delay(i * 0.25f);
				maxDelay = Mathf.Max(maxDelay, i * 0.25f);
				__tweenList.Add(HOTween.To(lineObj.TfmCached, 0.25f, param));
			});
		}
		
		
		// Three waves give a largest delay of 0.5, so 0.75 is returned, the time until the last
		// effect arrives.
		return maxDelay + 0.25f;
	}
	#region Duplicated

	protected virtual void HintTongTong()
	{
		// No bounce before the first move or while the hint button is disabled.
		if (moveCount < 1)
		{
			return;
		}

		if (isEnabledClickHint == false)
		{
			return;
		}

		// Bounces when the move count is a multiple of the hint count; with 4 hints it fires on
		// moves 4, 8 and 12.
		bool succeeded = moveCount % puzzleCtrl.solution.hintDataList.Count == 0;
		bool succeed2 = isEnabledClickHint == false && moveCount % 4 == 0;
		if (!succeeded && !succeed2)
		{
			return;
		}
		
		// Skips the tween while the scene object is inactive in the hierarchy.
		if (ObjCached.activeInHierarchy == false)
		{
			return;
		}

		StopHintTongTong();
		
		__hintButtonTweener = btnHint.gameObject.Bounce(1f, 2, 1f);
	}
	
	private void StopHintTongTong()
	{
		// Completes rather than kills the bounce so the button returns to its final state.
		if (__hintButtonTweener != null)
		{
			HOTween.Complete(__hintButtonTweener);
			__hintButtonTweener = null;
		}
	}
	
	#endregion
}
