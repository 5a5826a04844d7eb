/*
 * Plain inventory record whose consumable flag defaults to true.
 */
namespace PriveLio
{
	public class InventoryItem
	{
		public string id;
		public string name;
		public int count;
		public bool consumable = true;
	}
}
