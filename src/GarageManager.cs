/*
 * Registers itself as the static instance in Awake, initialises AdMob in Start, toggles the
 * show-ads button and credits one rewarded-video reward to Database coins.
 */
using UnityEngine;

public class GarageManager : MonoBehaviour
{
	public static GarageManager instance;

	public GameObject showAdsButton;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		AndroidAdsManager.instance.InitAdmob();
	}

	public void ActivateShowAds ()
	{
		showAdsButton.SetActive(true);
	}

	public void DeactivateShowAds ()
	{
		showAdsButton.SetActive(false);
	}

	public void SuccessfulAds ()
	{
		Database.coins += GameManager.adsReward;
		Debug.Log ("Garage reward : " + GameManager.adsReward + " coins");
	}
}
