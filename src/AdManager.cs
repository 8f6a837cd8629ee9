using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded ads for the shop: MonitorAds shows the ad button while one is ready and
/// ShopManager.WatchAd shows it; a finished ad pays 50 coins.
/// </summary>
public class AdManager : MonoBehaviour
{
	const string RewardedZone = "rewardedVideo";

	public bool HasAdAvailable()
	{
		return Advertisement.IsReady(RewardedZone);
	}

	public void ShowAd()
	{
		var options = new ShowOptions();
		options.resultCallback = result =>
		{
			// Only a finished view pays, as AdLauncher does.
			if (result == ShowResult.Finished)
				StoreEventListener.CreditCoins(50);
		};
		Advertisement.Show(RewardedZone, options);
	}
}
