// Stand-in for the Prime31 in-app billing plugin (Android store). It answers as a store nobody
// pays: no product details, every purchase fails, restore finds nothing. Only a test's own call
// (SetProductPrice, AllowPurchases, SetRestorable) makes a product known, a purchase succeed or
// a restore find something. Answers are raised at once, on the caller's thread.
using System;
using System.Collections.Generic;

namespace Prime31
{
	/// <summary>The details the store gives of one product.</summary>
	public class BillingProduct
	{
		public string productId;
		public string price;
	}

	public static class Billing
	{
		/// <summary>Details of the asked products the store knows (unknown ones are left out).</summary>
		public static event Action<List<BillingProduct>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		/// <summary>The sku bought.</summary>
		public static event Action<string> purchaseSucceededEvent;
		/// <summary>The sku and the store's error.</summary>
		public static event Action<string, string> purchaseFailedEvent;
		/// <summary>The skus the store gives back (empty when none).</summary>
		public static event Action<List<string>> restoreSucceededEvent;

		static string publicKey;
		static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
		static readonly List<string> restorable = new List<string>();

		/// <summary>Test setting: purchases succeed while true.</summary>
		public static bool AllowPurchases;

		public static void init(string key)
		{
			publicKey = key ?? "";
		}

		public static void queryInventory(string[] skus)
		{
			if (publicKey == null)
			{
				queryInventoryFailedEvent?.Invoke("billing not initialised");
				return;
			}
			var found = new List<BillingProduct>();
			foreach (var sku in skus)
				if (sku != null && prices.TryGetValue(sku, out var price))
					found.Add(new BillingProduct { productId = sku, price = price });
			queryInventorySucceededEvent?.Invoke(found);
		}

		public static void purchaseProduct(string sku)
		{
			if (publicKey == null)
				purchaseFailedEvent?.Invoke(sku, "billing not initialised");
			else if (!AllowPurchases)
				purchaseFailedEvent?.Invoke(sku, "purchase not completed");
			else
				purchaseSucceededEvent?.Invoke(sku);
		}

		public static void restorePurchases()
		{
			restoreSucceededEvent?.Invoke(publicKey == null ? new List<string>() : new List<string>(restorable));
		}

		/// <summary>Test call: the store knows this product at this price.</summary>
		public static void SetProductPrice(string id, string price)
		{
			prices[id] = price;
		}

		/// <summary>Test call: a restore gives this product back.</summary>
		public static void SetRestorable(string id)
		{
			if (!restorable.Contains(id))
				restorable.Add(id);
		}

		/// <summary>Back to the unpaid store: not initialised, nothing known, no purchases, no listeners.</summary>
		public static void Reset()
		{
			publicKey = null;
			prices.Clear();
			restorable.Clear();
			AllowPurchases = false;
			queryInventorySucceededEvent = null;
			queryInventoryFailedEvent = null;
			purchaseSucceededEvent = null;
			purchaseFailedEvent = null;
			restoreSucceededEvent = null;
		}
	}
}
