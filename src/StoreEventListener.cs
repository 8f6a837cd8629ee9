using System.Collections.Generic;
using UnityEngine;
using Prime31;

/// <summary>
/// Added by ShopManager beside it: talks to the billing plugin and applies its answers to the
/// shop's products, the coins and the unlocked boss levels.
/// </summary>
public class StoreEventListener : MonoBehaviour
{
	/// <summary>The app's licence key given to the billing plugin.</summary>
	[SerializeField] private string m_PublicKey = "";

	private ShopManager shopManager;

	/// <summary>
	/// Subscribes to the store and asks it for the products of ShopManager.ProductIds; their
	/// prices come back in OnQueryInventorySucceeded.
	/// </summary>
	public void Init()
	{
		shopManager = GetComponent<ShopManager>();
		Billing.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		Billing.queryInventoryFailedEvent += OnQueryInventoryFailed;
		Billing.purchaseSucceededEvent += OnPurchaseSucceeded;
		Billing.purchaseFailedEvent += OnPurchaseFailed;
		Billing.restoreSucceededEvent += OnRestoreSucceeded;
		Billing.init(m_PublicKey);
		Billing.queryInventory(shopManager.ProductIds);
	}

	public void PurchaseProduct(string id)
	{
		Billing.purchaseProduct(id);
	}

	public void Restore()
	{
		Billing.restorePurchases();
	}

	void OnDestroy()
	{
		Billing.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
		Billing.queryInventoryFailedEvent -= OnQueryInventoryFailed;
		Billing.purchaseSucceededEvent -= OnPurchaseSucceeded;
		Billing.purchaseFailedEvent -= OnPurchaseFailed;
		Billing.restoreSucceededEvent -= OnRestoreSucceeded;
	}

	void OnQueryInventorySucceeded(List<BillingProduct> products)
	{
		foreach (var product in products)
		{
			if (shopManager.Products.ContainsKey(product.productId))
				shopManager.Products[product.productId].Cost = product.price;
		}
	}

	void OnQueryInventoryFailed(string error)
	{
		Debug.Log("Store query failed: " + error);
	}

	/// <summary>A coin pack credits its coins; a product without coins unlocks (PlayerPrefs id = 1).</summary>
	void OnPurchaseSucceeded(string id)
	{
		ProductData product;
		if (shopManager.Products.TryGetValue(id, out product) && product.NumCoins > 0)
			CreditCoins(product.NumCoins);
		else
			PlayerPrefs.SetInt(id, 1);
	}

	void OnPurchaseFailed(string id, string error)
	{
		Debug.Log("Purchase of " + id + " failed: " + error);
	}

	/// <summary>Unlocks each product given back; coin packs are used up, so they give nothing back.</summary>
	void OnRestoreSucceeded(List<string> ids)
	{
		ProductData product;
		foreach (var id in ids)
		{
			if (!shopManager.Products.TryGetValue(id, out product) || product.NumCoins == 0)
				PlayerPrefs.SetInt(id, 1);
		}
	}

	/// <summary>
	/// Adds coins to the saved total; with the editor open, through its wallet so its balance and
	/// label move too.
	/// </summary>
	public static void CreditCoins(int coins)
	{
		var wallet = Singleton<CurrencyEditorManager>.Instance;
		if (wallet != null)
			wallet.AddRemoveCoins(coins);
		else
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + coins);
	}
}
