using UnityEngine;

public class MonitorAds : MonoBehaviour {

	private AdManager adManager;
	private UIButton button;

	// Use this for initialization
	void Start () {
	
		adManager = FindObjectOfType<AdManager>();
		button = GetComponent<UIButton>();

	}
	
	// Update is called once per frame
	void Update () {
	
		// Polled every frame so the button turns on as soon as an ad is loaded.
		if (adManager.HasAdAvailable())
		{
			button.isEnabled = true;
		}
		else
		{
			button.isEnabled = false;
		}

	}
}
