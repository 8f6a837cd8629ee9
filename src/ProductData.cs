/// <summary>
/// One product of the shop, read from a line of ShopManager.StoreData (name,id,coins); Cost is
/// the store's price text, "N/A" while the store has given none.
/// </summary>
public class ProductData
{
	public string ProductName;
	public string ProductId;
	public string Cost;
	/// <summary>Coins a purchase credits; 0 for a product that unlocks (a boss level).</summary>
	public int NumCoins;
}
