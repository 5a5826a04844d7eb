/*
 * Holds the array of seven-day reward items.
 */
namespace Data
{
	public class SevenDayReward
	{
		public SevenDayRewardItem[] rewardArray;
	}
}
