/// <summary>
/// Overlay handler hooks for entering with a parameter and for leaving.
/// </summary>
public interface IUIOverlay : IHandlerBase
{
    void OnEnterUIOveray(object param);
    void OnLeaveUIOveray();
}
