/*
 * Shown when the data sync login fails; it offers a retry of the Facebook login through Firebase.
 * During the retry the popup is locked and a loading indicator is shown, and the login callback
 * undoes both. On success it closes this popup, then logs and opens the success popup. On failure
 * it logs and shakes the popup's first animation target while leaving the popup open.
 */
using SeltaVex;

public class DataSyncFailPopupHandler : UGUIPopup
{
    public static void Open()
    {
        ShowPopup("DataSyncFailPopup");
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
        
    }

    public override void OnShowAnim()
    {
        
    }

    public override void OnHideAnim()
    {
        
    }

    public void HandleOnClickCloseButton()
    {        
        Close();
    }

    public void ShakeTest()
    {
        var animation = GetComponent<UGUIPopupAnimation>();
        // Takes the first entry of the popup animation's target list, so that list must not be
        // empty; the failed retry path relies on the same entry.
        var target = animation.rtfmTargetList[0].gameObject;
        target.Shake(1f, new UnityEngine.Vector2(10, 10));
    }

    public void HandleOnClickRetryButton()
    {
        LockImpl(string.Empty);
        UGUIRoot.Instance.ShowIndicatorWithMessage("Loading...", false);
        
        LocalDataCenter.facebookAuthWithFirebase.LoginFaceBook(success =>
        {
            UnlockImpl();
            UGUIRoot.Instance.HideIndicatorWithMessage();
            
            if (success)
            {   
                Close(null, x =>
                {
                    CBUtility.SendLog("button.datasync", "loginfacebook", "success");
                    DataSyncSuccessPopupHandler.Open();
                });
            }
            else
            {
                CBUtility.SendLog("button.datasync", "loginfacebook", "fail");
                
                var animation = GetComponent<UGUIPopupAnimation>();
                var target = animation.rtfmTargetList[0].gameObject;
                target.ShakeRot(1f, 180);
            }
        });
    }
}
