/*
 * Reads product rows from a text asset into a dictionary keyed by product id, then starts the
 * store listener; it hands purchases and restores to the listener and ad playback to the ad
 * manager.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;

public class ShopManager : MonoBehaviour {

	public TextAsset StoreData;
	public Dictionary<string, ProductData> Products;
	public string[] ProductIds;

	StoreEventListener storeEventListener;

	public void Start()
	{
		Products = new Dictionary<string, ProductData>();
		storeEventListener = gameObject.AddComponent<StoreEventListener>();
		// Each entry must hold at least three comma-separated fields, as name, id and coin count,
		// or the indexing and int.Parse below throw.
		var products = StoreData.ToString().Split(System.Environment.NewLine.ToCharArray());
		ProductIds = new string[products.Length];

		// Parse file containing product info.
		int k = 0;
		foreach (var product in products)
		{
			var data = product.Split(',');
			var productData = new ProductData();
			productData.ProductName = data[0];
			productData.ProductId = data[1];
			// Cost starts as the N/A placeholder, which ShopItem displays.
			productData.Cost = "N/A";
			productData.NumCoins = int.Parse(data[2]);	
			// A repeated id overwrites the earlier dictionary entry but still takes its own
			// ProductIds slot.
			Products[productData.ProductId] = productData;
			ProductIds[k++] = productData.ProductId;
		}

		storeEventListener.Init();
	}

	public void RestorePurchases()
	{
		storeEventListener.Restore();
	}

	public void Purchase(string id)
	{
		storeEventListener.PurchaseProduct(id);
	}

	public void WatchAd()
	{
		var adManager = FindObjectOfType<AdManager>();
		adManager.ShowAd();
	}

	/// <summary>
	/// Checks the highest level first, so the result is the largest purchased level, from 1 to 3,
	/// or 0 if none is set.
	/// </summary>
	public static int PurchasedBossLevel()
	{
		if (PlayerPrefs.GetInt("com.mitatra.blink.level3") == 1)
			return 3;
		if (PlayerPrefs.GetInt("com.mitatra.blink.level2") == 1)
			return 2;
		if (PlayerPrefs.GetInt("com.mitatra.blink.level1") == 1)
			return 1;
		return 0;		
	}
}
