/*
 * Saved package state; a new record starts locked and uncleared.
 */
namespace Data
{
	public class PackageRecord
	{
		public bool isCleared;
		public bool isLocked = true;
	}
}
