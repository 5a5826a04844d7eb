/*
 * Asks the user to confirm a disconnect and reports the answer as a bool: the disconnect button
 * closes with true, while the close button and escape close with false. Open unpacks that bool
 * from the close parameter and passes it to the callback, skipping it when the callback is null.
 */
using System;

public class DataSyncDisconnectPopupHandler : UGUIPopup
{
    public static void Open(Action<bool> callback)
    {
        ShowPopup("DataSyncDisconnectPopup", null, param =>
        {
            if (callback != null)
            {
                var disconnect = (bool) param["bool"];

                callback(disconnect);
            }
        });
    }

    public override void DoDataExchange()
    {
        
    }

    public override void OnEscape()
    {
        Close(UGUIRoot.Parameter.CreateBoolParam(false));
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
        Close(UGUIRoot.Parameter.CreateBoolParam(false));
    }

    public void HandleOnClickDisconnectButton()
    {
        Close(UGUIRoot.Parameter.CreateBoolParam(true));
    }
}
