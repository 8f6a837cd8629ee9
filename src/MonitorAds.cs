using UnityEngine;

public class MonitorAds : MonoBehaviour {

	private AdManager adManger;
	private UIButton button;

	// Use this for initialization
	void Start () {
	
		adManger = FindObjectOfType<AdManager>();
		button = GetComponent<UIButton>();

	}
	
	// Update is called once per frame
	void Update () {
	
		// Polled every frame so the button turns on as soon as an ad is loaded.
		if (adManger.HasAdAvailable())
		{
			button.isEnabled = true;
		}
		else
		{
			button.isEnabled = false;
		}

	}
}
