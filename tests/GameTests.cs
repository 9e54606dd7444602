/*
 * Runs the game scripts against the console stubs under xunit and checks what they print, which
 * ads report loaded, which buttons are active and how many coins Database holds. The constructor
 * resets the shared statics and routes Console output into a StringWriter, which Dispose undoes;
 * Printed drains that writer so each assertion sees only the latest step. BuildRace and
 * BuildGarage create the scene objects, after which a test calls the ad manager directly or sends
 * the GUI a message.
 */
using System;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// The scripts share static state (the ad manager, the rewarded video, Database), so every test is
// in this one class, whose tests xunit runs one at a time. Each starts in a race level.
public class GameTests : IDisposable
{
	/// <summary>
	/// Kept so Dispose can point Console back at it; otherwise later output would go into this
	/// test's discarded writer.
	/// </summary>
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	public GameTests ()
	{
		// These statics persist between tests, so each test starts from zero plays, zero coins and
		// single player.
		Database.playCount = 0;
		Database.coins = 0;
		Database.racemode = RaceMode.SinglePlayer;
		Application.LoadLevel("Level1");
		// Redirected after LoadLevel, so its "Loaded level" line is not captured and a test can
		// start with empty output.
		Console.SetOut(output);
	}

	public void Dispose ()
	{
		Console.SetOut(console);
	}

	string Printed ()
	{
		string text = output.ToString();
		// Clearing means the next call returns only newer text; tests call Printed alone to throw
		// away setup output.
		output.GetStringBuilder().Clear();
		return text;
	}

	string[] PrintedLines ()
	{
		// RemoveEmptyEntries drops the piece after the final newline: "A\nB\n" gives ["A", "B"].
		return Printed().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
	}

	// Builds the race level's objects as its scene would and runs their Start; returns the GUI object.
	static GameObject BuildRace ()
	{
		GameObject manager = new GameObject("GameManager");
		GameManager gameManager = manager.AddComponent<GameManager>();
		gameManager.watchAdsButton = new GameObject("WatchAdsButton");
		// Starts off so a later active state shows that the scripts turned it on.
		gameManager.watchAdsButton.SetActive(false);
		// Shows up in the replay log as "World : 3".
		gameManager.levelIdx = 3;
		GameObject gui = new GameObject("GUI");
		gui.AddComponent<GUIScript>();
		// AddComponent already ran every Awake, so the static instances exist before any Start;
		// each GameManager Start adds one to Database.playCount.
		manager.SendMessage("Start");
		gui.SendMessage("Start");
		return gui;
	}

	static void BuildGarage ()
	{
		Application.LoadLevel("Garage");
		GameObject manager = new GameObject("GarageManager");
		manager.AddComponent<GarageManager>().showAdsButton = new GameObject("ShowAdsButton");
		// Off first, so the check at 507 proves Start switched it on.
		GarageManager.instance.showAdsButton.SetActive(false);
		manager.SendMessage("Start");
	}

	[Fact]
	public void AdsStartLoadsEveryAdAndTurnsTheAdsButtonOn ()
	{
		BuildGarage();

		Assert.Contains("MobileAds initialized : YOUR_ADMOB_APP_ID", Printed());
		Assert.True(AndroidAdsManager.instance.interstitial.IsLoaded());
		Assert.True(AndroidAdsManager.instance.videoInterstitial.IsLoaded());
		Assert.True(AndroidAdsManager.instance.rewardBasedVideo.IsLoaded());
		Assert.True(GarageManager.instance.showAdsButton.activeSelf);
	}

	[Fact]
	public void BannerIsLoadedShownHiddenAndDestroyedButNotBeforeItExists ()
	{
		// Destroying a banner that was never requested is expected to print nothing.
		new GameObject("AndroidAdsManager").AddComponent<AndroidAdsManager>().DestroyBanner();
		Assert.Equal("", Printed());

		AndroidAdsManager ads = AndroidAdsManager.instance;
		ads.RequestBanner();
		ads.ShowBanner();
		ads.HideBanner();
		ads.DestroyBanner();

		// The stub banner loads at once and raises OnAdLoaded, so the handler line comes first.
		Assert.Equal(new[] { "HandleAdLoaded event received.", "Banner shown", "Banner hidden", "Banner destroyed" }, PrintedLines());
	}

	[Fact]
	public void InterstitialIsShownAndReloadedOrLoadedWhenNotReady ()
	{
		BuildRace();
		Printed();
		AndroidAdsManager ads = AndroidAdsManager.instance;

		ads.ShowInterstitial();
		Assert.Equal(new[] {
			"Analytics event : Monetization / AdmobInterstitial / Count / 1",
			"HandleInterstitialOpened event received",
			"HandleInterstitialClosed event received",
			"Interstitial destroyed",
			"HandleInterstitialLoaded event received.",
		}, PrintedLines());
		// A stub interstitial won't load again once shown, so this second show passing needs a
		// newly loaded one.
		ads.ShowInterstitial();
		Assert.Contains("Monetization / AdmobInterstitial", Printed());

		// A new, never-loaded ad reports IsLoaded false, which drives the not-ready branch; 546
		// expects a load to follow.
		ads.interstitial = new InterstitialAd("YOUR_ADMOB_AD_UNIT_ID");
		ads.ShowInterstitial();
		Assert.Equal(new[] { "Interstitial is not ready yet." }, PrintedLines());
		Assert.True(ads.interstitial.IsLoaded());
	}

	[Fact]
	public void VideoInterstitialIsShownThenFallsBackToTheRewardedVideo ()
	{
		BuildRace();
		Printed();
		AndroidAdsManager ads = AndroidAdsManager.instance;

		ads.ShowVideoInterstitial();
		string shown = Printed();
		Assert.Contains("Analytics event : Monetization / VideoInterstitial / Count / 1", shown);
		Assert.Contains("Handle Video InterstitialOpened event received", shown);
		Assert.DoesNotContain("RewardedVideo", shown);

		// Same not-ready case for the video interstitial; the rewarded video is expected to play
		// instead and credit one race reward.
		ads.videoInterstitial = new InterstitialAd("YOUR_ADMOB_AD_UNIT_ID");
		ads.ShowVideoInterstitial();
		string fallback = Printed();
		Assert.Contains("VideoInterstitial is not ready yet.", fallback);
		Assert.DoesNotContain("Monetization / VideoInterstitial", fallback);
		Assert.Contains("Analytics event : Monetization / RewardedVideo / Count / 1", fallback);
		Assert.True(ads.videoInterstitial.IsLoaded());
		Assert.Equal(GameManager.adsReward, Database.coins);
	}

	[Fact]
	public void RewardedVideoTurnsTheButtonOffRewardsTheRaceOnceAndLoadsTheNext ()
	{
		BuildRace();
		// A second init; coins must still rise by exactly one reward, 100 and not 200.
		AndroidAdsManager.instance.InitAdmob();
		Printed();
		GameObject button = GameManager.instance.watchAdsButton;
		bool activeWhilePlaying = true;
		// The stub raises OnAdStarted inside Show, between opening and closing, so this records
		// the button state during playback.
		EventHandler<EventArgs> started = (sender, args) => activeWhilePlaying = button.activeSelf;
		RewardBasedVideoAd.Instance.OnAdStarted += started;

		AndroidAdsManager.instance.ShowRewardedVideo();
		// The rewarded video is a static instance shared by every test, so the handler is removed
		// before other tests run.
		RewardBasedVideoAd.Instance.OnAdStarted -= started;

		string text = Printed();
		Assert.Contains("Analytics event : Monetization / RewardedVideo / Count / 1", text);
		Assert.Contains("Race reward : 100 coins", text);
		Assert.False(activeWhilePlaying);
		Assert.True(button.activeSelf);
		Assert.True(AndroidAdsManager.instance.rewardBasedVideo.IsLoaded());
		Assert.Equal(GameManager.adsReward, Database.coins);
	}

	[Fact]
	public void RewardedVideoInTheGarageRewardsTheGarage ()
	{
		BuildGarage();
		Printed();

		AndroidAdsManager.instance.ShowRewardedVideo();

		string text = Printed();
		// After BuildGarage the garage manager, not the race, is expected to receive the reward.
		Assert.Contains("Garage reward : 100 coins", text);
		Assert.DoesNotContain("Race reward", text);
		Assert.True(GarageManager.instance.showAdsButton.activeSelf);
	}

	[Fact]
	public void ReplayShowsAnInterstitialAfterPlaysTwoAndFourAndReloadsTheLevel ()
	{
		GameObject gui = BuildRace();

		// playCount is 1 after the build at 612 and gains one per rebuild, so plays 1 to 6 see
		// counts 1 to 6; an interstitial is expected at counts 2 and 4 only.
		for (int play = 1; play <= 6; play++)
		{
			Printed();
			gui.SendMessage("ShowInterstitial");
			string text = Printed();
			Assert.Contains("Replay Button. World : 3", text);
			Assert.Equal(play == 2 || play == 4, text.Contains("Monetization / AdmobInterstitial"));
			Assert.Contains("Loaded level Level1", text);
			gui = BuildRace();
		}
	}

	[Fact]
	public void ReplayInMultiplayerDoesNotReload ()
	{
		GameObject gui = BuildRace();
		// Set after BuildRace, so the race's Start ran in single player and only the replay sees
		// Multiplayer.
		Database.racemode = RaceMode.Multiplayer;
		Printed();

		gui.SendMessage("ShowInterstitial");

		Assert.DoesNotContain("Loaded level", Printed());
	}

	[Fact]
	public void WatchAdsShowsTheUnityAdsRewardedVideoPlacement ()
	{
		BuildRace().SendMessage("WatchAds");

		Assert.Contains("Unity Ads : showing placement rewardedVideo", Printed());
	}

	[Fact]
	public void RateUsOpensTheStoreAddress ()
	{
		BuildRace().SendMessage("RateUs");

		Assert.Contains("Opening URL market://details?id=com.example.racinggame", Printed());
	}
}
