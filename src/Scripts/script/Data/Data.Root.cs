/*
 * Root game data with lookups over packageArray: by name, by page, the page count and the total
 * number of cleared levels. The last two count only packages listed on the package scene.
 */
using System;

namespace Data
{
	public class Root
	{
		public Package[] packageArray;
		public DailyPuzzleCondition[] dailyPuzzle;
		public StorePopupItem[] storePopupItemArray;
		public SevenDayReward sevenDayReward;
		public EventNotification[] eventNotificationArray;
		public GameOption gameOption;

		public Level FindLevel(string packageName, int levelIndex)
		{
			Package package = FindPackage(packageName);
			// An unknown package or an out-of-range index gives null instead of throwing.
			if (package == null || levelIndex < 0 || levelIndex >= package.levelArray.Length)
				return null;

			return package.levelArray[levelIndex];
		}

		public Package FindPackage(string packageName)
		{
			return Array.Find(packageArray, package => package.packageName == packageName);
		}

		public Package[] GetPackageByPage(int page)
		{
			return Array.FindAll(packageArray, package => package.listedOnPackageScene && package.page == page);
		}

		public int GetPackagePageCount()
		{
			int count = 0;
			Array.ForEach(packageArray, package =>
			{
				if (package.listedOnPackageScene)
					count = Math.Max(count, package.page + 1);
			});
			return count;
		}

		public int GetTotalStarCount()
		{
			int count = 0;
			Array.ForEach(packageArray, package =>
			{
				// Each cleared level in a listed package adds one star.
				if (package.listedOnPackageScene)
					count += Array.FindAll(package.levelArray, level => level.record.isCleared).Length;
			});
			return count;
		}
	}
}
