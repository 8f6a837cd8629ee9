/*
 * Drives the editor scene's shop through Host commands and checks the labels, coin balance and
 * buttons it leaves. Each test opens the shop with OpenShop, sets up Billing or Advertisement,
 * sends clicks or messages, advances frames and reads state back through Price, Coins and found
 * components.
 */
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The shop of the editor scene: prices, purchases, restore, level buttons and the ad button.</summary>
public class ShopTests : EngineTest
{
	/// <summary>
	/// Scene 1 gets two frames before the popup is requested, and one frame after it, before any
	/// test reads a label or button.
	/// </summary>
	static void OpenShop()
	{
		Host.Execute("load 1");
		Host.Execute("frames 2");
		Host.Execute("send UIEditorManager ShowShopPopup");
		Host.Execute("frames 1");
	}

	static string Price(string item) { return Host.Find(item).transform.Find("PriceText").GetComponent<UILabel>().text; }
	static int Coins { get { return CurrencyEditorManager.Instance.CoinsAvailable; } }

	[Fact]
	public void ShopShowsStorePricesAndCreditsOnlyPaidPurchases()
	{
		Billing.SetProductPrice("com.example.coins.large", "$4.99");
		OpenShop();
		// CoinsPack01 has no price set in Billing and shows N/A, while CoinsPack02 shows the price
		// set above.
		Assert.Equal("N/A", Price("CoinsPack01"));
		Assert.Equal("$4.99", Price("CoinsPack02"));
		// After its id is changed, one frame later the label reads ... instead of N/A.
		Host.Find("CoinsPack01").GetComponent<ShopItem>().id = "unknown";
		Host.Execute("frames 1");
		Assert.Equal("...", Price("CoinsPack01"));

		// With purchases not yet allowed, the click leaves the 200 starting coins; once allowed,
		// the large pack adds 500, giving 700.
		Host.Execute("send CoinsPack02 OnClick");
		Assert.Equal(200, Coins);
		Billing.AllowPurchases = true;
		Host.Execute("send ShopManager Purchase com.example.coins.large");	// as a button wired by message: one purchase
		Assert.Equal(700, Coins);
		// The balance is also saved under the PlayerPrefs key Coins.
		Assert.Equal(700, PlayerPrefs.GetInt("Coins"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BoughtAndRestoredBossLevelsDisableTheirLevelButtons()
	{
		OpenShop();
		Billing.AllowPurchases = true;
		// Thirty frames let the bought boss level settle before its button state is read.
		Host.Execute("send LevelButton1 OnClick");
		Host.Execute("frames 30");
		Assert.Equal(1, ShopManager.PurchasedBossLevel());
		Assert.False(Host.Find("LevelButton1").GetComponent<UIButton>().isEnabled);
		Assert.True(Host.Find("LevelButton2").GetComponent<UIButton>().isEnabled);

		// Restore offers level 2 and a coin pack: level 2 becomes the bought boss level, but Coins
		// stays 200, so a restored coin pack credits nothing.
		Billing.SetRestorable("com.mitatra.blink.level2");
		Billing.SetRestorable("com.example.coins.small");
		Host.Execute("send ShopManager RestorePurchases");
		Host.Execute("frames 30");
		Assert.Equal(2, ShopManager.PurchasedBossLevel());
		Assert.False(Host.Find("LevelButton2").GetComponent<UIButton>().isEnabled);
		Assert.True(Host.Find("LevelButton3").GetComponent<UIButton>().isEnabled);
		Assert.Equal(200, Coins);
	}

	[Theory]
	[InlineData(ShowResult.Finished, 250)]
	[InlineData(ShowResult.Failed, 200)]
	public void AdButtonIsEnabledWhileAnAdIsReadyAndAFinishedAdPays(ShowResult result, int coins)
	{
		OpenShop();
		UIButton button = Host.Find("WatchAdButton").GetComponent<UIButton>();
		Assert.False(button.isEnabled);
		// The button is enabled a frame after an ad is ready; only a Finished ad pays 50 (200 to
		// 250), and after watching it is disabled again.
		Advertisement.MakeReady(result);
		Host.Execute("frames 1");
		Assert.True(button.isEnabled);

		Host.Execute("send ShopManager WatchAd");
		Host.Execute("frames 1");
		Assert.Equal(coins, Coins);
		Assert.False(button.isEnabled);
	}
}
