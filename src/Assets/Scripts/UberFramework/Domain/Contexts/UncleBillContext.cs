/*
 * Loads the shop and inventory catalogues from privelio.shop.txt. Initialize stores the billing
 * method; when that method reports prices as a JSON map from id to price, each matching price is
 * copied into the shop item's serverPrice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using PriveLio;
using PriveLio.Store;

public class UncleBillContext
{
	public ShopItem[] shopItems;
	public InventoryItem[] inventoryItems;
	public IBillingMethod billingMethod;

	public UncleBillContext()
	{
		var catalogue = JsonFx.Json.JsonReader.Deserialize<Catalogue>(File.ReadAllText(Application.dataPath + "/Data/text/privelio.shop.txt"));
		shopItems = catalogue.shopItems;
		inventoryItems = catalogue.inventoryItems;
	}

	public void Initialize(IBillingMethod billing)
	{
		billingMethod = billing;
		billing.Initialize((string prices) =>
		{
			var table = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, string>>(prices);
			for (int i = 0; i < shopItems.Length; ++i)
			{
				string price;
				// Items missing from the price table keep their current serverPrice.
				if (table.TryGetValue(shopItems[i].id, out price))
					shopItems[i].serverPrice = price;
			}
		});
	}

	public ShopItem GetShopItemByID(string id)
	{
		return Array.Find(shopItems, (ShopItem item) => item.id == id);
	}

	class Catalogue
	{
		public ShopItem[] shopItems;
		public InventoryItem[] inventoryItems;
	}
}
