/*
 * Asks the player to watch a video ad for a hint and reports the outcome to the caller that opened
 * it. Every exit closes with a bool parameter built by CreateParam. It is true only after a video
 * finishes successfully, and false for back, cancel, close or a failed video.
 */
using UnityEngine;

public class DailyPuzzlePlayMorePopupHandler : UGUIPopup
{
    public UGUIButton btnOK = null;

    string __packageName;
    int __levelIndex;
    Data.Level __levelToLoad;
    
    public static void OpenDailyPuzzlePlayMorePopup(UGUIRoot.UGUIParamDelegate onClose = null)
    {
        UGUIPopup.ShowPopup("DailyPuzzlePlayMorePopup", null, onClose);
    }

    private UGUIRoot.Parameter CreateParam(bool confirm)
    {
        return UGUIRoot.Parameter.CreateBoolParam(confirm);
    }

    public override void DoDataExchange()
    {
        
    }

    public override void OnEscape()
    {
        Close(CreateParam(false));
    }

    public override void OnLeaveView()
    {
        
    }

    public override void OnEnterView(UGUIRoot.Parameter enterParameter)
    {
        var isVisible = CBUtility.IsPossibleToShowVideo();
        // The OK button can be used only when a video can be shown right now.
        btnOK.ChangeInteractableTo(isVisible);
    }

    public override void OnShowAnim()
    {
    }

    public override void OnHideAnim()
    {
        
    }

    public void HandleOnClickOKButton()
    {
        LockImpl(string.Empty);
        CBUtility.ShowVideo("dailypuzzleunlockpopup", (success) =>
        {
            // The lock is released before either branch closes the popup.
            UnlockImpl();
            
            if (success)
            {
                // The hint is granted before closing, so it is already added by the time the
                // caller receives true.
                HandleOnEarnHint();

                Close(CreateParam(true), x =>
                {

                });
            }
            else
            {
                Close(CreateParam(false));
            }
        });
    }

    void HandleOnEarnHint()
    {
        DWATTHelper.logEvent("UseVideoAds", "Complete", string.Empty);
        CBUtility.Gain("hint", 1);
    }

    public void HandleOnClickCancelButton()
    {
        Close(CreateParam(false));
    }

    public void HandleOnClickCloseButton()
    {
        Close(CreateParam(false));
    }
}
