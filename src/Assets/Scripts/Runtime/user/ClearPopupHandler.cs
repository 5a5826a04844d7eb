/*
 * Drives the level-clear popup. OnPreEnterView enables one of three style object lists and writes
 * the level text, and OnEnterView stores the replay and next callbacks. The show hooks play the
 * style's animator state, first held at time 0 with speed 0, then at speed 1. The buttons decide
 * what follows the close: LEVEL-style replay and next run their callback and may then open a
 * review popup; PACKAGE and TUTORIAL next run the callback only after the close; home leaves the
 * level and changes to MainScene. The reward button plays a video and, on success, grants one hint
 * and opens the hint popup.
 */
using Data;
using PriveLio.Diagnostics;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ClearPopupHandler : UGUIPopup 
{
    public enum Style
    {
        LEVEL = 0,  
        PACKAGE = 1,
        TUTORIAL = 2,
    }

    public List<GameObject> objLevelStyleList = new List<GameObject>();
    public List<GameObject> objPackageStyleList = new List<GameObject>();
    public List<GameObject> objTutorialStyleList = new List<GameObject>();

    public TextMeshProUGUI lblContent;
    public TextMeshProUGUI lblContentPackage;
    public TextMeshProUGUI lblContentTutorial;
    public Animator popupAnimator;
    public UGUIButton btnWatch;
    public RectTransform rtfmBottom;

    /// <summary>
    /// Read from "levelIndex". It is used for the label and by the review check.
    /// </summary>
    private int __clearLevelIndex = 0;

    /// <summary>
    /// Both callbacks must be supplied in the enter parameters, because the button handlers call
    /// Invoke on them directly.
    /// </summary>
    private System.Action onClickReplay;
    private System.Action onClickNext;
    public override void DoDataExchange()
    {
    }

    public override void OnEnterView(Parameter enterParameter)
    {
        onClickReplay = (System.Action)enterParameter["replay"];
        onClickNext = (System.Action)enterParameter["next"];

        BMSoundHelper.Play("7_clear");
    }

    private string GetAnimName()
    {
        var animName = string.Empty;

        // The style comes from the stored open parameters, not from an argument. A value outside
        // the three cases returns an empty string.
        switch ((Style)_storedOpenParameter["style"])
        {
            case Style.LEVEL:
                animName = "appear";
                break;
            case Style.PACKAGE:
                animName = "appear_package";
                break;
            case Style.TUTORIAL:
                animName = "appear_tutorial";
                break;
        }

        return animName;
    }

    public override void OnPreShowAnim()
    {
        popupAnimator.enabled = true;

        var animName = GetAnimName();

        popupAnimator.Play(animName, 0, 0);
        // Speed 0 holds the first frame until OnShowAnim replays the same state from time 0 at
        // speed 1.
        popupAnimator.speed = 0;
    }

	public override void OnShowAnim()
	{
        popupAnimator.enabled = true;

        var animName = GetAnimName();

        popupAnimator.Play(animName, 0, 0);
        popupAnimator.speed = 1;
	}

    private void PlayAnimation()
    {
    }

    public override void OnPreEnterView(Parameter enterParameter)
    {
        base.OnPreEnterView(enterParameter);

        var clearStyle = (Style)enterParameter["style"];
        SetUI(clearStyle);
        __clearLevelIndex = (int)enterParameter["levelIndex"];
        lblContent.text = string.Format("level {0} clear!", __clearLevelIndex.ToString());
        var packageName = enterParameter["packageName"].ToString();
    }

    public override void OnLeaveView()
    {
        popupAnimator.enabled = false;
    }

    private void SetUI(Style style)
    {
        // All three lists are switched off first, so a style from an earlier open leaves none of
        // its objects active.
        objLevelStyleList.ForEach((item) =>
        {
            CBUtility.SetActiveOptimizely(item, false);
        });

        objPackageStyleList.ForEach((item) =>
        {
            CBUtility.SetActiveOptimizely(item, false);
        });

        objTutorialStyleList.ForEach((item) =>
        {
            CBUtility.SetActiveOptimizely(item, false);
        });

        if (style == Style.LEVEL)
        {
            objLevelStyleList.ForEach((item) =>
            {
                CBUtility.SetActiveOptimizely(item, true);
            });

            // Only LEVEL style updates the watch button, making it interactable when a video can
            // be shown.
            var canShowVideo = CBUtility.IsPossibleToShowVideo();
            btnWatch.ChangeInteractableTo(canShowVideo);
        }
        else if (style == Style.PACKAGE)
        {
            objPackageStyleList.ForEach((item) =>
            {
                CBUtility.SetActiveOptimizely(item, true);
            });
        }
        else if (style == Style.TUTORIAL)
        {
            objTutorialStyleList.ForEach((item) =>
            {
                CBUtility.SetActiveOptimizely(item, true);
            });
        }
    }

    private bool IsAvailableReviewPopup()
    {
        // Only levels 30 and 50 go on. Random.Range(0, 2) returns 0 or 1, and 1 rejects, so the
        // chance is one in two. For example, level 30 with a roll of 0 and IsAvailable true
        // returns true. Each call rolls again.
        switch (__clearLevelIndex)
        {
            case 30:
            case 50:
                break;
            default:
                return false;
        }

        if (Random.Range(0, 2) > 0)
        {
            return false;
        }

        if (!ReviewPopupHandler.IsAvailable)
        {
            return false;
        }

        return true;
    }

    private bool ShowReviewPopup()
    {
        if (!IsAvailableReviewPopup())
        {
            return false;
        }

        UGUIPopup.ShowPopup("ReviewPopup");
        return true;
    }

    public void HandleOnClickReplayButton()
    {
        BMSoundHelper.Play("13_refresh");

        // The replay callback runs before Close starts. The review check runs in Close's callback.
        onClickReplay.Invoke();

        Close(null, (parameter) =>
        {
            ShowReviewPopup();
        });
    }

    public void HandleOnClickNextButton()
    {
        var style = (Style)_storedOpenParameter["style"];
        // PACKAGE and TUTORIAL run onClickNext only after the close finishes and never check for a
        // review. LEVEL runs it before closing and then checks.
        if (style == Style.PACKAGE)
        {
            Close(null, (dummyParam) =>
            {
                onClickNext.Invoke();
            });
            return;
        }
        else if (style == Style.TUTORIAL)
        {
            Close(null, (dummyParam) =>
            {
                onClickNext.Invoke();
            });
            return;
        }

        onClickNext.Invoke();

        Close(null, (parameter) =>
        {
            ShowReviewPopup();
        });
    }

    public void HandleOnClickHomeButton()
    {
        var playScene = UGUIRoot.Instance.GetPlayScene();
        LockImpl();

        Close(null, (param) => 
        {
            playScene.LockImpl(string.Empty);
            playScene.LeaveLevel();
            // Here the review popup is not shown directly. The decision is passed to MainScene as
            // the "popup" parameter, or an empty string when it is not available.
            var popup = IsAvailableReviewPopup() ? "ReviewPopup" : string.Empty;
            UGUIScene.ChangeTo("MainScene", new Parameter().Set("popup", popup));
        });
    }

    public void HandleOnClickRewardButton()
    {
        Debug.Log("HandleOnClickRewardButton");
        // The button stays disabled and the popup stays locked until the video callback.
        // UnlockImpl runs whether or not the video succeeded.
        btnWatch.ChangeInteractableTo(false);

        LockImpl();

        // 광고 시청
        CBUtility.ShowVideo("clearpopup", (success) =>
        {
            UnlockImpl();

            if (success)
            {
                HandleOnEarnHint();
				// 광고를 시청했으니 hint 팝업
				ShowPopup("HintPopup");
            }
        });
    }

    private void HandleOnEarnHint()
    {
        DWATTHelper.logEvent("UseVideoAds", "Complete", string.Empty);
        // One hint is granted per completed video.
        CBUtility.Gain("hint", 1);
    }

    public override void OnEscape()
    {
        // Escape acts exactly like Next, so LEVEL style can still show the review popup.
        HandleOnClickNextButton();
    }
    public override void OnHideAnim()
    {
    }

	private void HandleOnClosePopup(Parameter parameter)
	{
	}
}
