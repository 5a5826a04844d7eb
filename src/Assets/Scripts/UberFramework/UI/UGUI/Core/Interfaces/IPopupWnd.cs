/// <summary>
/// Popup handler hooks for entering with a parameter and for leaving.
/// </summary>
public interface IPopupWnd : IHandlerBase
{
    void OnEnterPopup(object param);
    void OnLeavePopup();
}
