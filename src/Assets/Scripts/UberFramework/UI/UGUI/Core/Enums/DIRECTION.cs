/// <summary>
/// Four directions, with NONE as zero and a RANDOM option.
/// </summary>
public enum DIRECTION
{
    NONE = 0,
    UP,
    DOWN,
    LEFT,
    RIGHT,
    RANDOM
}
