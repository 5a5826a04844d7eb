/*
 * Offers a Facebook login through Firebase to sync data, and hands the outcome to the success or
 * fail popup. Outside the editor, the fail path is taken at once when Firebase is unavailable,
 * without attempting the login. Open wraps the callback so that a null one is skipped.
 */
using System;
using SeltaVex;
using static PriveLio.Context;
using UnityEngine;

public class DataSyncPopupHandler : UGUIPopup
{
    public static void Open(Action callback)
    {
        ShowPopup("DataSyncPopup", null, parameter =>
        {
            if (callback != null)
            {
                callback();
            }
        });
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

    public void HandleOnClickLoginButton()
    {
        if (!DefineHelper.IsEditor)
        {
            if (!Director.IsAvailableFirebase)
            {
                HandleOnLoginFailed();

                return;
            }
        }

        PriveLio.Context.AdManager.SkipInterstitial(50);
        
        // The popup stays locked with the loading indicator until the login callback runs.
        LockImpl(string.Empty);
        UGUIRoot.Instance.ShowIndicatorWithMessage("Loading...", false);
        LocalDataCenter.facebookAuthWithFirebase.LoginFaceBook(success =>
        {
            Debug.LogWarning("Facebook Login Result : " + success);
            
            // The result popup opens only from the close callback, once this popup has closed. The
            // indicator is hidden right after Close is requested.
            Close(null, paramter =>
            {
                if (success)
                {
                    HandleOnLoginSuccess();
                }
                else
                {
                    HandleOnLoginFailed();
                }
            });
            
            UGUIRoot.Instance.HideIndicatorWithMessage();
        });
    }

    private void HandleOnLoginSuccess()
    {
        CBUtility.SendLog("button.datasync", "loginfacebook", "success");
        DataSyncSuccessPopupHandler.Open();
    }

    private void HandleOnLoginFailed()
    {
        CBUtility.SendLog("button.datasync", "loginfacebook", "fail");
        DataSyncFailPopupHandler.Open();
    }
}
