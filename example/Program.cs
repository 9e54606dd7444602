// Plays the engine's part: builds the Garage's and a race level's objects, runs their Awake and
// Start, presses the buttons by message and calls the ad manager as the game's other scripts would.
using UnityEngine;

Application.LoadLevel("Garage");
GameObject garage = new GameObject("GarageManager");
garage.AddComponent<GarageManager>().showAdsButton = new GameObject("ShowAdsButton");
garage.SendMessage("Start");

AndroidAdsManager ads = AndroidAdsManager.instance;
ads.DestroyBanner();
ads.RequestBanner();
ads.ShowBanner();
ads.HideBanner();
ads.DestroyBanner();
ads.ShowRewardedVideo();

Application.LoadLevel("Level1");
GameObject gui = BuildRace();
gui.SendMessage("WatchAds");
gui.SendMessage("RateUs");
ads.ShowVideoInterstitial();
ads.ShowVideoInterstitial();

for (int play = 1; play <= 6; play++)
{
	gui.SendMessage("ShowInterstitial");
	gui = BuildRace();
}

Database.racemode = RaceMode.Multiplayer;
gui.SendMessage("ShowInterstitial");

Debug.Log("Coins : " + Database.coins);

// The race level's objects, as its scene holds them; returns the GUI object.
static GameObject BuildRace ()
{
	GameObject manager = new GameObject("GameManager");
	GameManager gameManager = manager.AddComponent<GameManager>();
	gameManager.watchAdsButton = new GameObject("WatchAdsButton");
	gameManager.levelIdx = 1;
	GameObject gui = new GameObject("GUI");
	gui.AddComponent<GUIScript>();
	manager.SendMessage("Start");
	gui.SendMessage("Start");
	return gui;
}
