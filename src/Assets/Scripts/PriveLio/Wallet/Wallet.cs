/*
 * Keeps item counts in PlayerPrefs under KEY_FORMAT plus the item id. Every change goes through
 * Set, which clamps non-consumable items and raises itemChangedCallback with the stored count.
 * Names and consumable flags come from Context.UncleBill's inventory catalogue when it is loaded;
 * an unknown id keeps the id as its name and stays consumable.
 */
using System;

namespace PriveLio
{
	public static class Wallet
	{
		const string KEY_FORMAT = "PriveLioWallet.{0}";

		public static event Action<InventoryItem, int> itemChangedCallback;

		public static int GetItemCount(string itemId)
		{
			string key = string.Format(KEY_FORMAT, itemId);
			return PlayerPrefsHelper.HasKey(key) ? PlayerPrefsHelper.intValue[key] : 0;
		}

		public static InventoryItem Get(string itemId)
		{
			int count = GetItemCount(itemId);
			return count > 0 ? MakeItem(itemId, count) : null;
		}

		public static bool Use(string itemId)
		{
			int count = GetItemCount(itemId);
			if (count < 1)
				return false;

			Set(itemId, count - 1);
			return true;
		}

		public static void Add(string itemId, int count)
		{
			Set(itemId, GetItemCount(itemId) + count);
		}

		static void Set(string itemId, int count)
		{
			var item = MakeItem(itemId, count);
			if (item.consumable == false)
				item.count = Math.Min(count, 1);

			PlayerPrefsHelper.intValue[string.Format(KEY_FORMAT, itemId)] = item.count;

			if (itemChangedCallback != null)
				itemChangedCallback(item, item.count);
		}

		static InventoryItem MakeItem(string itemId, int count)
		{
			var item = new InventoryItem { id = itemId, name = itemId, count = count };
			if (Context.UncleBill != null && Context.UncleBill.inventoryItems != null)
			{
				var known = Array.Find(Context.UncleBill.inventoryItems, (InventoryItem i) => i.id == itemId);
				if (known != null)
				{
					item.name = known.name;
					item.consumable = known.consumable;
				}
			}
			return item;
		}
	}
}
