/*
 * Fields-only data: a key, a platform flag, an item key and count, and three texts.
 */
namespace Data
{
	public class EventNotification
	{
		public string uniqueKey;
		public bool isAndroid;
		public string itemKey;
		public int itemCount;
		public string title;
		public string content;
		public string message;
	}
}
