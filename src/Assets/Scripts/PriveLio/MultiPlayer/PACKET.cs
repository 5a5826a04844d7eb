/*
 * Enumerates packet kinds with explicit codes 1 to 5, so zero matches no member.
 */
namespace PriveLio.MultiPlayer
{
	public enum PACKET
	{
		READY	= 0x01,
		PLAY	= 0x02,
		FIN		= 0x03,
		REQFIN	= 0x04,
		REMATCH	= 0x05,
	}
}
