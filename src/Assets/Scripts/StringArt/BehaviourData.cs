/// <summary>
/// Holds the line a move started from, set by SetData.
/// </summary>
public class BehaviourData
{
    public Line started;

    public void SetData(Line selectedLine, Dot releasedDot)
    {
        started = selectedLine;
    }
}
