/*
 * Enumerates quest progress states numbered from zero, so default(STATE) is TRACKING.
 */
namespace PriveLio.Quest
{
	public enum STATE
	{
		TRACKING = 0,
		ACHIEVED,
		REWARDED,
	}
}
