/*
 * Shop entry with reward packages; serverPrice stays null until UncleBillContext fills it.
 */
namespace PriveLio
{
	public class ShopItem
	{
		public string id;
		public bool consumable;
		public Package[] rewards;
		public string serverPrice;

		public class Package
		{
			public string itemId;
			public int count;
		}

		public string GetServerPrice()
		{
			return serverPrice;
		}
	}
}
