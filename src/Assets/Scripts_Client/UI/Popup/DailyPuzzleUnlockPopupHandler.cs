/*
 * Offers to unlock the selected daily puzzle by watching a video ad instead of reaching its star
 * count. The opener's callback travels in the "action" parameter and is read back in OnEnterView.
 * It runs only after a successful video, followed by a hint grant and, once the popup has closed,
 * a move to the play scene.
 */
using UnityEngine;
using TMPro;
using System;

public class DailyPuzzleUnlockPopupHandler : UGUIPopup
{
    public TextMeshProUGUI lblStarCount = null;
    public UGUIButton btnVideo = null;
    
    public System.Action enterAction = null;
    
    public static void OpenDailyPuzzleUnlockPopup(System.Action action)
    {
        ShowPopup("DailyPuzzleUnlockPopup", new UGUIRoot.Parameter()
            .Set("action", action));
    }

    public override void DoDataExchange()
    {
        
    }

    public override void OnEscape()
    {
        Close();
    }

    public override void OnLeaveView()
    {
    }

    public override void OnEnterView(UGUIRoot.Parameter enterParameter)
    {
        // The cast throws if the stored value is not a System.Action; a null value is allowed and
        // skipped later.
        enterAction = (System.Action) enterParameter["action"];
        
        // Shows the star count that the selected condition requires.
        lblStarCount.text = LocalDataCenter.dailyPuzzle.lastSelectedCondition.unlockStarCount.ToString();
        
        var isVisible = CBUtility.IsPossibleToShowVideo();
        btnVideo.ChangeInteractableTo(isVisible);
    }

    public override void OnShowAnim()
    {
    }

    public override void OnHideAnim()
    {
    }

    public void HandleOnClickVideoButton()
    {
        LockImpl(string.Empty);
        CBUtility.ShowVideo("dailypuzzleunlockpopup", (success) =>
        {
            UnlockImpl();
            
            if (success)
            {
                if (enterAction != null)
                {
                    // The callback runs before closing, so the stage name and level index read in
                    // the close callback reflect any change it makes.
                    enterAction.Invoke();
                }
                HandleOnEarnHint();
                
                Close(null, x =>
                {
                    PlaySceneHandler.MoveToPlayScene(1, 
                        LocalDataCenter.dailyPuzzle.GetStageName(),
                        LocalDataCenter.dailyPuzzle.currentLevelIndex);
                });
            }
            else
            {
                // A failed video only closes the popup, with no callback, hint or scene change.
                Close();
            }
        });
    }

    void HandleOnEarnHint()
    {
        DWATTHelper.logEvent("UseVideoAds", "Complete", string.Empty);
        CBUtility.Gain("hint", 1);
    }

    public void HandleOnClickCloseButton()
    {
        Close();
    }
}
