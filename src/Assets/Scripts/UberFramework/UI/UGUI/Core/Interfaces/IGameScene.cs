/// <summary>
/// Scene handler hooks for entering with a parameter and for leaving.
/// </summary>
public interface IGameScene : IHandlerBase
{
    void OnEnterScene(object param);
    void OnLeaveScene();
}
