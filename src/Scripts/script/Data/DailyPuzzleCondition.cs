/*
 * Fields-only data: difficulty, unlock star count, name, description and package names.
 */
namespace Data
{
	public class DailyPuzzleCondition
	{
		public int difficulty;
		public int unlockStarCount;
		public string dailyPuzzleName;
		public string dailyPuzzleDescription;
		public StringElement[] packageNameArray;
	}
}
