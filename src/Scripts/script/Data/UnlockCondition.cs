/*
 * Unlock requirement given as a star count and a package name.
 */
namespace Data
{
	public class UnlockCondition
	{
		public int starCount;
		public string unlockPackageName;
	}
}
