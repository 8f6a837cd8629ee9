/*
 * Counts starts of this component in a static counter shared by all instances and, on every third
 * start outside Cardboard mode, shows an ad whose full viewing adds 50 coins.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class AdLauncher : MonoBehaviour
{

		public static int count = 0;

		// Use this for initialization
		void Start () {
			count++;

			// The counter already went up before this check, so Cardboard-mode starts still
			// accumulate and the next normal start can show an ad at once.
			if(Singleton<GameManager>.Instance.CardboardMode==true)
			{
				return;
			}

			if(count>=3)
			{

				count=0;

				Analytics.CustomEvent("StartAd");

			bool result = true;

		ShowOptions options = new ShowOptions();
			options.resultCallback = (showResult) =>{

				switch (showResult)
				{
				case ShowResult.Finished:
						Analytics.CustomEvent("WatchedAd");
							// Coins live directly in PlayerPrefs; skipped or failed views add
							// nothing.
							int coins = PlayerPrefs.GetInt("Coins");
							PlayerPrefs.SetInt("Coins",coins+50);
					result=true;
						break;
					case ShowResult.Failed:
						result=false;
						break;
					case ShowResult.Skipped:
						break;
				}

			};

		Advertisement.Show (null,options);


			}

		}

}
