/// <summary>
/// Common base of the scene, popup and overlay handlers, requiring DoDataExchange.
/// </summary>
public interface IHandlerBase
{
    void DoDataExchange();
}
