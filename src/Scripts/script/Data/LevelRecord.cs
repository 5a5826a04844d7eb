/*
 * Saved level progress; a new record starts locked, uncleared and with the gift not received.
 */
namespace Data
{
	public class LevelRecord
	{
		public bool isCleared;
		public bool isLocked = true;
		public bool isReceivedGift;
	}
}
