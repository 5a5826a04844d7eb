public class BehaviourData
{
    public Line started;
    public Dot released;

    public void SetData(Line selectedLine, Dot releasedDot)
    {
        started = selectedLine;
        released = releasedDot;
    }
}
