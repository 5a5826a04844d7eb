/// <summary>
/// Binds the generic event trigger to LineObject; adds no members.
/// </summary>
public class LineEvent : ObjectBaseEventTrigger<LineObject>
{
    
}
