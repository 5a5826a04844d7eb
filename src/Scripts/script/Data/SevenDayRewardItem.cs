/*
 * One reward: an item key and count, plus a push title and message.
 */
namespace Data
{
	public class SevenDayRewardItem
	{
		public string itemKey;
		public int itemCount;
		public string pushTitle;
		public string pushMessage;
	}
}
