using UnityEngine;

public class GameManager : MonoBehaviour
{
	// Coins granted for a rewarded video watched to the end, in a race or in the garage.
	public const int adsReward = 100;

	public static GameManager instance;

	public GameObject watchAdsButton;
	public int levelIdx;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		Database.playCount++;
		AndroidAdsManager.instance.InitAdmob();
	}

	public void ActivateWatchAds ()
	{
		watchAdsButton.SetActive(true);
	}

	public void DeactivateWatchAds ()
	{
		watchAdsButton.SetActive(false);
	}

	public void SuccessfulAds ()
	{
		Database.coins += adsReward;
		Debug.Log ("Race reward : " + adsReward + " coins");
	}
}
