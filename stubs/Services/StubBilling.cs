// Stand-in for the billing store behind PriveLio.Store.IBillingMethod (Google Play / App Store billing): nothing is paid unless a test sets pay.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace PriveLio.Store
{
	public class StubBilling : IBillingMethod
	{
		public static bool pay;

		static readonly List<string> __owned = new List<string>();
		static readonly Dictionary<string, string> __prices = new Dictionary<string, string> {
			{ "hint10", "$0.99" }, { "hint55", "$4.99" }, { "hint110", "$9.99" }, { "starterPackage", "$1.99" }, { "adfree", "$1.99" }, { "cedarpackage", "$4.99" } };

		public void Initialize(Action<string> callback)
		{
			callback(JsonSerializer.Serialize(__prices));
		}

		public void Dispose()
		{
		}

		public void Purchase(string productIdentifier, bool consumable, Action<string> callback)
		{
			bool paid = pay && __prices.ContainsKey(productIdentifier);
			Debug.Log("[Billing] purchase " + productIdentifier + (paid ? " paid" : " failed: not paid"));
			if (paid && consumable == false && __owned.Contains(productIdentifier) == false)
				__owned.Add(productIdentifier);
			callback(paid ? productIdentifier : null);
		}

		public void RestoreAllTransactions(Action<string[]> callback)
		{
			Debug.Log("[Billing] restore " + (pay ? string.Join(",", __owned) : "failed: not paid"));
			callback(pay ? __owned.ToArray() : null);
		}

		public void OpenStore(string storeParam = null, bool reviewPage = false)
		{
			Debug.Log("[Billing] open the store page" + (reviewPage ? " to review" : "") + " " + storeParam);
		}

		public void SearchStore(string keyword)
		{
			Debug.Log("[Billing] search the store for " + keyword);
		}
	}
}
