/// <summary>
/// Binds the generic event trigger to DotObject; adds no members.
/// </summary>
public class DotEvent : ObjectBaseEventTrigger<DotObject>
{
    
}
