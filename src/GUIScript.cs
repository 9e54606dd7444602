/*
 * Unity component whose handlers show a rewarded ad, open the rating link, or replay the current
 * scene after sometimes showing an interstitial.
 */
using UnityEngine;

public class GUIScript : MonoBehaviour
{
	string rateUrl;

	void Start ()
	{
		rateUrl = "market://details?id=com.example.racinggame";
	}

	void WatchAds(){
		UnityAdsHelper.ShowAd("rewardedVideo", true);
	}

	void ShowInterstitial(){
		Debug.Log ("Replay Button. World : " + GameManager.instance.levelIdx);
		// An interstitial shows when playCount modulo 6 is 2 or 4; for example, a count of 8 gives
		// 2 and shows one.
		switch (Database.playCount % 6){
			case 2:
			case 4:
				Database.ShowInterstitials();
				Debug.Log("Showing Interstitial");
				break;
			default:
				break;
		}


		// Multiplayer races skip the scene reload.
		if(Database.racemode != RaceMode.Multiplayer)
		{
		Application.LoadLevel(Application.loadedLevelName);
		}
	}
	void RateUs(){
		Application.OpenURL (rateUrl);
	}



}
