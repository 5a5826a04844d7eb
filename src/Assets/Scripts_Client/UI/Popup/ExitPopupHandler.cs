/*
 * Confirms leaving the current screen; the zone string passed to ShowExitPopup decides what the
 * exit button does. OnEnterView copies zone, packageName and an optional onClose action out of the
 * parameters into fields that HandleOnClickExit reads. The stay button and escape just close the
 * popup.
 */
using UnityEngine;

public class ExitPopupHandler : UGUIPopup
{
    string __zone;
    string __packageName;
    System.Action __onClose;

    public static void ShowExitPopup(string zone, string packageName, System.Action onClose = null)
    {
        Debug.Log("ExitPopup open");

        UGUIPopup.ShowPopup("ExitPopup", new UGUIRoot.Parameter()
            .Set("zone", zone)
            .Set("packageName", packageName)
            .Set("onClose", onClose));
    }

    public override void DoDataExchange()
    {
    }

    public override void OnEscape()
    {
        HandleOnClickStay();
    }

    public override void OnLeaveView()
    {
    }        

    public override void OnEnterView(UGUIRoot.Parameter enterParameter)
    {            
        __zone = enterParameter["zone"].ToString();
        __packageName = enterParameter["packageName"].ToString();

        // onClose is read only when the key exists and is cleared otherwise, so a callback from an
        // earlier opening is not reused.
        if (enterParameter.paramMap.ContainsKey("onClose"))
        {
            __onClose = (System.Action)enterParameter["onClose"];
        }
        else
        {
            __onClose = null;
        }
    }

    public override void OnShowAnim()
    {
    }

    public override void OnHideAnim()
    {
    }

    public void HandleOnClickExit()
    {
        // Daily, PlayScene and BasicTutorialScene close the popup and act in the close callback.
        // MainScene quits the application without closing, and any other zone does nothing.
        switch (__zone)
        {
            case "Daily":
                {
                    UGUIRoot.UGUIParamDelegate action = (param) =>
                    {
                        MainSceneHandler.MoveToMainSceneWithDailyPuzzlePopup();
                    };

                    Close(null, action);
                }
                break;
            case "PlayScene":
                {
                    UGUIRoot.UGUIParamDelegate action = (param) => 
                    {
                        LevelSceneHandler.MoveToLevelScene(__packageName);
                    };

                    Close(null, action);
                }
                break;
            case "MainScene":
                {
                    PriveLio.NativeInterface.ApplicationQuit();
                }
                break;
            case "BasicTutorialScene":
                {
                    UGUIRoot.UGUIParamDelegate action = (param) =>
                    {
                        __onClose();
                    };
                    Close(null, action);
                }
                break;
        }
    }

    public void HandleOnClickStay()
    {
        Close();
    }
}
