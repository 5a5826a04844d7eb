/// <summary>
/// Confirms a successful data sync login; the OK button, the close button and escape all just close
/// it. DataSyncPopupHandler and DataSyncFailPopupHandler open it through Open after a successful
/// login.
/// </summary>
public class DataSyncSuccessPopupHandler : UGUIPopup
{
    public static void Open()
    {
        ShowPopup("DataSyncSuccessPopup");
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

    public void HandleOnClickOKButton()
    {
        Close();
    }
}
