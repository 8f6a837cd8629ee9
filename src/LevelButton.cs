/*
 * Once a second, starting one second after Start, disables this button when the purchased boss
 * level is at or above its level.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {

	public int level;

	// Use this for initialization
	void Start () {
		InvokeRepeating("UpdateInvoked", 1.0f, 1.0f);
	}

	void UpdateInvoked()
	{
		var locked = false;
		var purchasedLevel = ShopManager.PurchasedBossLevel();
		if (purchasedLevel >= level)
		{
			locked = true;
		}

		GetComponent<UIButton>().isEnabled = !locked;
	}
}
