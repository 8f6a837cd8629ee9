/*
 * Shows the store price of product id on the child PriceText label and buys that product when
 * clicked.
 */
using UnityEngine;
using Prime31;

public class ShopItem : MonoBehaviour {

	private ShopManager shopManager;
	public string id;
	private UILabel priceLabel;
	private UIButton button;

	// Use this for initialization
	void Start () 
	{
		shopManager = FindObjectOfType<ShopManager>();
		priceLabel = transform.FindChild("PriceText").GetComponent<UILabel>();
	}

	void OnClick()
	{
		shopManager.Purchase(id);
	}

	void Update () 
	{
		// Until the product list holds this id, the label shows an ellipsis.
		if (!shopManager.Products.ContainsKey(id))
		{
			priceLabel.text = "...";
			return;
		}

		var productData = shopManager.Products[id];
		// Writes the label only when the cost text changes.
		if (priceLabel.text != productData.Cost)
		{
			priceLabel.text = productData.Cost;
		}
	}
}
