/// <summary>
/// Bit flags for Run's mode mask; all three together equal its default 0x111.
/// </summary>
public static class AdManagerMode
{
	public const int Banner					= 0x01;
	public const int Interstitial			= 0x10;
	public const int Video					= 0x100;
}
