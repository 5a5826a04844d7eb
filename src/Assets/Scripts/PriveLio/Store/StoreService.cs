/*
 * Wraps the billing method held by Context.UncleBill, turning a purchase or restore result into
 * wallet rewards and a success flag for the caller's callback.
 */
using System;
using PriveLio.Diagnostics;

namespace PriveLio.Store
{
	public static class StoreService
	{
		public static void ProcessPurchase(ShopItem shopItem, Action<bool> callback)
		{
			Context.UncleBill.billingMethod.Purchase(shopItem.id, shopItem.consumable, (string receipt) =>
			{
				// A null receipt means failure. Rewards are granted before the callback so the
				// caller already sees the new counts.
				bool success = receipt != null;
				Debugger.Log("StoreService.ProcessPurchase(" + shopItem.id + "): " + success);
				if (success)
					GiveRewards(shopItem);

				callback(success);
			});
		}

		public static void ProcessRestoreAllPurchases(Action<bool> callback)
		{
			Context.UncleBill.billingMethod.RestoreAllTransactions((string[] productIds) =>
			{
				if (productIds == null)
				{
					callback(false);
					return;
				}

				for (int i = 0; i < productIds.Length; ++i)
				{
					var shopItem = Context.UncleBill.GetShopItemByID(productIds[i]);
					// A restored item is rewarded only if it is non-consumable and the wallet
					// holds nothing under its shop id, so repeated restores add nothing.
					if (shopItem != null && shopItem.consumable == false && Wallet.Get(shopItem.id) == null)
						GiveRewards(shopItem);
				}
				callback(true);
			});
		}

		static void GiveRewards(ShopItem shopItem)
		{
			for (int i = 0; i < shopItem.rewards.Length; ++i)
				Wallet.Add(shopItem.rewards[i].itemId, shopItem.rewards[i].count);
		}
	}
}
