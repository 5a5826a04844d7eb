/// <summary>
/// Enumerates claim, replay and available states with fixed int values.
/// </summary>
public enum ClearStatus
{
    claim = 0,
    replay = 1,
    available = 2,
}
