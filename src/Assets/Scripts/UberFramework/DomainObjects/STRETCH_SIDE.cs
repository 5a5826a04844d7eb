/// <summary>
/// Enumerates stretch directions with values 0 to 2; BOTH is its own value, not HORIZONTAL and
/// VIRTICAL combined as bits.
/// </summary>
public enum STRETCH_SIDE
{
	VIRTICAL = 0,
	HORIZONTAL = 1,
	BOTH = 2,
}
