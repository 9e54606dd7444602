/*
 * Manages Google Mobile Ads (AdMob) for the game through one persistent Unity object, reached
 * through the lazily created static instance. InitAdmob must run first: it creates and starts
 * loading an interstitial, a second "video" interstitial and the shared rewarded-video object.
 * Show methods display an ad only if it has loaded and otherwise start a new load. Ad event
 * handlers keep the readiness flags current and, for rewarded video, call GarageManager when the
 * loaded scene is named "Garage" and GameManager otherwise. Closed interstitials are destroyed and
 * rebuilt, and rewarded video is requested again after a reward or a close.
 */
using UnityEngine;
using Facebook.Unity;
using GoogleMobileAds.Api;

public class AndroidAdsManager : MonoBehaviour {

    private static AndroidAdsManager _instance = null;
    /// <summary>
    /// Lazy accessor: the first read creates a new GameObject carrying this component and caches
    /// it. The field is assigned only here, so a copy placed in a scene by other means is not what
    /// this returns.
    /// </summary>
    public static AndroidAdsManager instance
    {
        get
        {
            if(_instance == null)
            {
                GameObject obj = new GameObject("AndroidAdsManager");
                _instance = obj.AddComponent<AndroidAdsManager>();
            }
            return _instance;
        }
    }

        /// <summary>
        /// The banner uses the first constant; the interstitial, video interstitial and rewarded
        /// video all read the second. Both currently hold the same value.
        /// </summary>
        private const string
            MY_BANNERS_AD_UNIT_ID = "YOUR_ADMOB_AD_UNIT_ID",
            MY_INTERSTITIALS_AD_UNIT_ID = "YOUR_ADMOB_AD_UNIT_ID";

        public BannerView bannerView;
        public InterstitialAd interstitial;
        public InterstitialAd videoInterstitial;
        public RewardBasedVideoAd rewardBasedVideo;

        /// <summary>
        /// Shared by both interstitial objects: either one loading sets it true, and either one
        /// opening or closing sets it false, so it can't tell which of the two is ready.
        /// </summary>
        public bool IsInterstisialsAdReady;
        public bool IsRewardedVideoReady;

        /// <summary>
        /// The rewarded object is one shared instance that outlives each InitRewardedVideo call.
        /// Without this guard, every repeat init would add another delegate to each event, and
        /// every handler would then fire once per subscription.
        /// </summary>
        private bool rewardBasedEventHandlersSet = false;

        public string
            rewardedID,
            interstitialID,
            videoInterstitialID;

        /// <summary>
        /// Keeping the object across scene loads keeps the ad objects and their subscriptions
        /// alive. That is why the rewarded handlers check the current scene name instead of holding
        /// a scene-specific reference.
        /// </summary>
        void Awake() {
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Call this before ShowInterstitial, ShowVideoInterstitial or ShowRewardedVideo. Those methods
        /// dereference interstitial, videoInterstitial and rewardBasedVideo, which are set only here.
        /// </summary>
        public void InitAdmob()
        {
        MobileAds.Initialize("YOUR_ADMOB_APP_ID");

            // Each Init call builds its ad object, subscribes handlers and starts the first load,
            // so ads begin loading as soon as InitAdmob returns.
            InitInterstitial();
            InitVideoInterstitial();
            InitRewardedVideo();

            Debug.Log("INIT INTERSTITIAL & REWARDED ADMOB");
        }

        public void RequestBanner()
        {
            // Any existing banner is destroyed before a new one is made, so repeated calls leave
            // one native banner rather than stacking them.
            DestroyBanner();
            // The banner is a smart-size banner at the bottom of the screen. Its handlers only
            // log, so no flag tracks whether it has loaded.
            bannerView = new BannerView(MY_BANNERS_AD_UNIT_ID, AdSize.SmartBanner, AdPosition.Bottom);
            bannerView.OnAdLoaded += HandleAdLoaded;
            bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
            bannerView.OnAdOpening += HandleAdOpened;
            bannerView.OnAdClosed += HandleAdClosed;
            bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

            bannerView.LoadAd(createAdRequest());
        }

        public void DestroyBanner()
        {
            if(bannerView != null)
            {
                bannerView.Destroy();
            }
        }

        public void ShowBanner()
        {
            // Requires RequestBanner to have run, because bannerView is null until then. The same
            // holds for HideBanner.
            bannerView.Show();
        }

        public void HideBanner()
        {
            bannerView.Hide();
        }

        void InitInterstitial()
        {
            // Writes through the singleton and then reads the field from this object. These are
            // the same object when this component is the singleton.
            instance.interstitialID = MY_INTERSTITIALS_AD_UNIT_ID;

            // A new ad object is made each time, and its handlers are attached to this object
            // only. That is why HandleInterstitialClosed rebuilds everything through this method
            // rather than only reloading.
            interstitial = new InterstitialAd(interstitialID);
            interstitial.OnAdLoaded += HandleInterstitialLoaded;
            interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
            interstitial.OnAdOpening += HandleInterstitialOpened;
            interstitial.OnAdClosed += HandleInterstitialClosed;
            interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

            RequestInterstitial();
        }

        void RequestInterstitial()
        {
            interstitial.LoadAd(createAdRequest());
        }

        AdRequest createAdRequest()
        {
            // The same targeting request is used by the banner and both interstitials: simulator
            // and listed test devices, game-related keywords, gender, birthday, not
            // child-directed, and one extra. Rewarded video builds its own request with test
            // devices only.
            return new AdRequest.Builder()
                    .AddTestDevice(AdRequest.TestDeviceSimulator)
                    .AddTestDevice("YOUR_TEST_DEVICE_ID_1")
                    .AddTestDevice("YOUR_TEST_DEVICE_ID_2")

                    .AddKeyword("game")
                    .AddKeyword("offroad")
                    .AddKeyword("racing")
                    .AddKeyword("automotive")
                    .AddKeyword("car")
                    .AddKeyword("motorcyle")

                    .SetGender(Gender.Male)
                    .SetBirthday(new System.DateTime(1985, 1, 1))
                    .TagForChildDirectedTreatment(false)

                    .AddExtra("color_bg", "9B30FF")
            .Build();
        }

        public void ShowInterstitial()
        {
            // When the ad has not loaded, the call shows nothing. It only starts another load, so
            // the caller has to call again later.
            if (interstitial.IsLoaded())
            {
                // The analytics event is logged only on the path that actually shows the ad, so
                // the count tracks impressions requested, not attempts.
                GoogleAnalyticsV3.instance.LogEvent("Monetization", "AdmobInterstitial", "Count", 1L);
                interstitial.Show();
            }
            else
            {
                Debug.Log("Interstitial is not ready yet.");
                interstitial.LoadAd(createAdRequest());
            }

        }

        void InitVideoInterstitial()
        {
            // Same pattern as InitInterstitial, but with its own ad object and its own loaded,
            // opened and closed handlers. The failed and left-application handlers are shared with
            // the plain interstitial.
            instance.videoInterstitialID = MY_INTERSTITIALS_AD_UNIT_ID;

            videoInterstitial = new InterstitialAd(videoInterstitialID);
            videoInterstitial.OnAdLoaded += HandleVideoInterstitialLoaded;
            videoInterstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
            videoInterstitial.OnAdOpening += HandleVideoInterstitialOpened;
            videoInterstitial.OnAdClosed += HandleVideoInterstitialClosed;
            videoInterstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

            RequestVideoInterstitial();
        }

        void RequestVideoInterstitial()
        {
            videoInterstitial.LoadAd(createAdRequest());
        }

        public void ShowVideoInterstitial()
        {
            if (videoInterstitial.IsLoaded())
            {
                GoogleAnalyticsV3.instance.LogEvent("Monetization", "VideoInterstitial", "Count", 1L);
                videoInterstitial.Show();
            }
            else
            {
                Debug.Log("VideoInterstitial is not ready yet.");
                videoInterstitial.LoadAd(createAdRequest());
                // Fallback: when the video interstitial isn't ready, the call tries rewarded video
                // instead. ShowRewardedVideo in turn either shows it or only requests it, so one
                // call can start two loads and show nothing.
                instance.ShowRewardedVideo();
            }

        }

        void InitRewardedVideo()
        {
            instance.rewardedID = MY_INTERSTITIALS_AD_UNIT_ID;

            Debug.Log("REWARDED ANDROID");
            Debug.Log("REWARDED AD ID : " + instance.rewardedID);

            // RewardBasedVideoAd.Instance is the plugin's single shared rewarded object, so every
            // init reuses the same object rather than making a new one.
            instance.rewardBasedVideo = RewardBasedVideoAd.Instance;

            if (rewardBasedEventHandlersSet == false)
            {
                instance.rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
                instance.rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
                instance.rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
                instance.rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
                instance.rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
                instance.rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
                instance.rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

                rewardBasedEventHandlersSet = true;
            }

            RequestRewardBasedVideo();
        }

        public void RequestRewardBasedVideo()
        {
            Debug.Log("Request Video | AD : " + instance.rewardedID);

            // This request carries only the test devices and none of the keywords or targeting
            // from createAdRequest.
            AdRequest request = new AdRequest.Builder()
                .AddTestDevice("YOUR_TEST_DEVICE_ID_1")
                .AddTestDevice("YOUR_TEST_DEVICE_ID_2")
                .Build();

            // The ad unit is passed per load, using rewardedID as set by InitRewardedVideo.
            instance.rewardBasedVideo.LoadAd(request, instance.rewardedID);
        }

        public void ShowRewardedVideo()
        {
            // Like the interstitial path: show and log if loaded, otherwise only request a new
            // load.
            if (rewardBasedVideo.IsLoaded())
            {
                GoogleAnalyticsV3.instance.LogEvent("Monetization", "RewardedVideo", "Count", 1L);
                instance.rewardBasedVideo.Show();
            }
            else
            {
                Debug.Log("Rewarded Video is not ready yet.");
                RequestRewardBasedVideo();
            }

        }

        #region ADMOB EVENT HANDLERS

        public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("HandleRewardBasedVideoLoaded event received.");

            // This flag and the Activate calls below let the current scene's UI offer the watch-ad
            // button only while a video is ready.
            IsRewardedVideoReady = true;

            // The branch is chosen by scene name. In "Garage" the garage UI is notified; in any
            // other scene GameManager.instance must exist, or this call fails.
            if (Application.loadedLevelName == "Garage")
            {
                GarageManager.instance.ActivateShowAds();

            }
            else
            {
                GameManager.instance.ActivateWatchAds();
            }
        }

        public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            MonoBehaviour.print(
                "HandleRewardBasedVideoFailedToLoad event received with message: "
                                 + args.Message);
        }

        public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("HandleRewardBasedVideoOpened event received");

            // Cleared on open so the UI hides the button while the video plays. It becomes true
            // again only when the next load finishes.
            IsRewardedVideoReady = false;

            if (Application.loadedLevelName == "Garage")
            {
                GarageManager.instance.DeactivateShowAds();

            }
            else
            {
                GameManager.instance.DeactivateWatchAds();
            }
        }

        public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
        }

        public void HandleRewardBasedVideoRewarded(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("HandleRewardBasedVideoRewarded event received");
            // The next video is requested before the reward is granted. Closing also requests one,
            // so a completed view issues two requests.
            RequestRewardBasedVideo();

            if (Application.loadedLevelName == "Garage")
            {
                // The reward itself is handled by the scene's manager, chosen by the same
                // scene-name rule as the loaded handler.
                GarageManager.instance.SuccessfulAds();

            }
            else
            {
                GameManager.instance.SuccessfulAds();
            }
        }

        public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
            // Requesting on close means a video skipped before the reward is still replaced.
            RequestRewardBasedVideo();
        }

        public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
        }


        /// <summary>
        /// Banner handlers only log, and none of them changes state.
        /// </summary>
        public void HandleAdLoaded(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("HandleAdLoaded event received.");
        }

        public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            MonoBehaviour.print("HandleFailedToReceiveAd event received with message: "
                                + args.Message);
            // Handle the ad failed to load event.
        }

        public void HandleAdOpened(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("HandleAdOpened event received");
        }

        public void HandleAdClosed(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("HandleAdClosed event received");
        }

        public void HandleAdLeftApplication(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("HandleAdLeftApplication event received");
        }

        public void HandleInterstitialLoaded(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("HandleInterstitialLoaded event received.");
            IsInterstisialsAdReady = true;
        }

        public void HandleVideoInterstitialLoaded(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("Handle Video InterstitialLoaded event received.");
            // Sets the same flag as the plain interstitial, for the reason noted at its
            // declaration.
            IsInterstisialsAdReady = true;
        }

        /// <summary>
        /// Logs only, with no retry. The next Show call for that ad starts a new load instead.
        /// </summary>
        public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            MonoBehaviour.print(
                "HandleInterstitialFailedToLoad event received with message: "
                                + args.Message);
        }

        public void HandleInterstitialOpened(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("HandleInterstitialOpened event received");
            IsInterstisialsAdReady = false;

        }

        public void HandleVideoInterstitialOpened(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("Handle Video InterstitialOpened event received");
            IsInterstisialsAdReady = false;

        }

        /// <summary>
        /// An interstitial is single-use, so on close the shown one is destroyed and a new one is
        /// created and loaded; the next ShowInterstitial can find an ad ready, instead of having to
        /// start a load itself.
        /// </summary>
        public void HandleInterstitialClosed(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("HandleInterstitialClosed event received");
            IsInterstisialsAdReady = false;
            interstitial.Destroy();
            InitInterstitial();
        }

        public void HandleVideoInterstitialClosed(object sender, System.EventArgs args)
        {
            MonoBehaviour.print("Handle Video InterstitialClosed event received");
            // Mirrors HandleInterstitialClosed for the video interstitial: the used ad is
            // destroyed, and InitVideoInterstitial builds, subscribes and loads a fresh one.
            IsInterstisialsAdReady = false;
            videoInterstitial.Destroy();
            InitVideoInterstitial();
        }

        public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
        {
            // Logs only; the ad object stays as it is until it closes.
            MonoBehaviour.print("HandleInterstitialLeftApplication event received");
        }
        #endregion
    }
