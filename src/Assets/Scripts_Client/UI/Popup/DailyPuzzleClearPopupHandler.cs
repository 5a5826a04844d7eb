/*
 * Shows the popup that announces a cleared daily puzzle and offers a hint for watching a video ad.
 * OpenDailyClearPopup passes a difficulty index, which OnPreEnterView uses to pick the puzzle
 * name, while SetUI shows or hides the watch area depending on whether a video can play. The
 * animator is frozen on its first frame before the popup appears, then played while
 * CoHintAnimation runs the gift-to-hint sequence. OnLeaveView undoes both, so the next opening
 * starts hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine.UI;
using Data;
using TMPro;

public class DailyPuzzleClearPopupHandler : UGUIPopup
{
    public TextMeshProUGUI lblContent = null;
    public UGUIButton btnWatch = null;
    public RectTransform rtfmBottom = null;
    public Animator popupAnimator = null;
    public GameObject objRoot = null;
    public GameObject objGift = null;
    public GameObject objRibbon = null;
    public GameObject objHint = null;

    /// <summary>
    /// Index into the daily puzzle data table, set again from the "difficulty" parameter on each
    /// opening.
    /// </summary>
    int __lastSelectedDifficulty = 0;
    
    public static void OpenDailyClearPopup(int lastSelectedDifficulty, UGUIRoot.UGUIParamDelegate onClose = null)
    {        
        // The "difficulty" key must match the one OnPreEnterView reads back and casts to int.
        ShowPopup("DailyPuzzleClearPopup", new UGUIRoot.Parameter().Set("difficulty", lastSelectedDifficulty), onClose);
    }

    public override void DoDataExchange()
    {
        
    }

    public override void OnEscape()
    {
        // Back acts like OK, so it also plays the reward sound before closing.
        HandleOnClickOKButton();
    }

    public override void OnLeaveView()
    {
        popupAnimator.enabled = false;
        // Hiding the root here means the next opening shows nothing until CoHintAnimation turns it
        // back on.
        objRoot.SetActiveOptimizely(false);
    }

    public override void OnPreEnterView(UGUIRoot.Parameter enterParameter)
    {
        base.OnPreEnterView(enterParameter);
        
        SetUI();
        
        // The unboxing cast fails if the value is missing or not an int, and the index must also
        // be in range for dailyPuzzle.
        __lastSelectedDifficulty = (int)enterParameter["difficulty"];
        lblContent.text = string.Format("{0} Clear!", DataContainer<Root>.Data.dailyPuzzle[__lastSelectedDifficulty].dailyPuzzleName);
    }

    public override void OnEnterView(UGUIRoot.Parameter enterParameter)
    {
        BMSoundHelper.Play("7_clear", false, 1f);
    }

    string GetAnimName()
    {
        return "appear";
    }

    public override void OnPreShowAnim()
    {
        popupAnimator.enabled = true;

        var animName = GetAnimName();
        // Playing from time 0 with speed 0 holds the clip on its first frame, so the popup keeps
        // its start pose until OnShowAnim sets the speed to 1.
        popupAnimator.Play(animName, 0, 0);
        popupAnimator.speed = 0;
    }

    public override void OnShowAnim()
    {
        popupAnimator.enabled = true;

        var animName = GetAnimName();
        popupAnimator.Play(animName, 0, 0);
        popupAnimator.speed = 1;

        // Stopping by name first keeps a repeated show from running two copies of the sequence at
        // once.
        StopCoroutine("CoHintAnimation");
        StartCoroutine("CoHintAnimation");
    }

    public override void OnHideAnim()
    {
    
    }
    
    void SetUI()
    {
        bool isVisible = CBUtility.IsPossibleToShowVideo();
        // Scaling to zero hides the bottom area while its object stays active.
        rtfmBottom.localScale = isVisible ? Vector3.one : Vector3.zero;
        btnWatch.enabled = true;
        btnWatch.interactable = isVisible;
    }

    public void HandleOnClickOKButton()
    {
        BMSoundHelper.Play("14_reward_get", false, 1f);
        Close();
    }

    public void HandleOnClickRewardButton()
    {
        Debug.Log("HandleOnClickRewardButton");
        
        // Hiding the area and disabling the button first keeps a second tap from requesting
        // another video.
        rtfmBottom.localScale = Vector3.zero;
        btnWatch.enabled = false;
        
        LockImpl(string.Empty);
        CBUtility.ShowVideo("playscene", (success) =>
        {
            // The lock is released on both outcomes; on failure nothing is granted and this popup
            // stays open with the watch area hidden.
            UnlockImpl();
            
            if (success)
            {
                HandleOnEarnHint();
                ShowPopup("HintPopup", null, null);
            }
        });
    }    

    void HandleOnEarnHint()
    {
        DWATTHelper.logEvent("UseVideoAds", "Complete", string.Empty);
        CBUtility.Gain("hint", 1);
    }

    System.Collections.IEnumerator CoHintAnimation()
    {
        // Timeline: the ribbon stretches in over 0.3s, the gift pops at 0.2s, bounces and shakes
        // at 0.8s, grows to 1.2 at 1.2s, and is swapped for the hint at 1.6s.
        objRoot.SetActiveOptimizely(true);
        objGift.SetActiveOptimizely(true);
        objHint.SetActiveOptimizely(false);
        objGift.transform.localPosition = Vector3.zero;
        objGift.transform.localScale = Vector3.zero;
        objRibbon.transform.localScale = new Vector3(0, 0.5f, 1);

        HOTween.To(objRibbon.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
        yield return new WaitForSeconds(0.2f);

        objGift.Popup(0.5f);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForSeconds(0.5f);

        objGift.BounceInLocal(20f, 2, 0.2f, null);
        objGift.ShakeRot(1f, 7f);
        yield return new WaitForSeconds(0.4f);

        // Clearing the rotation first removes whatever tilt the shake left behind.
        objGift.transform.localRotation = Quaternion.identity;
        HOTween.To(objGift.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Ease(EaseType.EaseInBack));
        yield return new WaitForSeconds(0.4f);

        objGift.SetActiveOptimizely(false);

        objHint.SetActiveOptimizely(true);
    }
}
