// Stand-in for the Google Mobile Ads (AdMob) plugin, an ad service that can't be reached here:
// only the members that the ad manager calls. Every load succeeds at once and raises OnAdLoaded,
// except that an interstitial is single-use: once shown it loads no other ad. An ad stays loaded
// until it is shown, and showing it plays it through as if the viewer watched it to the end.
// Nothing is drawn: a banner and a destroyed interstitial print what they do.
using System;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize (string appId)
		{
			Console.WriteLine("MobileAds initialized : " + appId);
		}
	}

	public enum Gender
	{
		Male,
	}

	public enum AdPosition
	{
		Bottom,
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		// The targeting is the ad service's business: a request here is loaded whatever it holds.
		public class Builder
		{
			public Builder AddTestDevice (string deviceId) { return this; }
			public Builder AddKeyword (string keyword) { return this; }
			public Builder SetGender (Gender gender) { return this; }
			public Builder SetBirthday (DateTime birthday) { return this; }
			public Builder TagForChildDirectedTreatment (bool tagForChildDirectedTreatment) { return this; }
			public Builder AddExtra (string key, string value) { return this; }

			public AdRequest Build ()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	// The events, the load and the full-screen show that the kinds of ad share.
	public class Ad
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		bool loaded;

		public virtual void LoadAd (AdRequest request)
		{
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		public virtual void Show ()
		{
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			Play();
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		protected virtual void Play ()
		{
		}
	}

	public class InterstitialAd : Ad
	{
		bool shown;

		public InterstitialAd (string adUnitId)
		{
		}

		public override void LoadAd (AdRequest request)
		{
			if (!shown)
				base.LoadAd(request);
		}

		public override void Show ()
		{
			shown = true;
			base.Show();
		}

		public void Destroy ()
		{
			Console.WriteLine("Interstitial destroyed");
		}
	}

	public class RewardBasedVideoAd : Ad
	{
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<EventArgs> OnAdRewarded;

		public void LoadAd (AdRequest request, string adUnitId)
		{
			LoadAd(request);
		}

		protected override void Play ()
		{
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, EventArgs.Empty);
		}
	}

	// A banner is shown and hidden in place: it opens nothing until the viewer taps it.
	public class BannerView : Ad
	{
		public BannerView (string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public override void Show ()
		{
			Console.WriteLine("Banner shown");
		}

		public void Hide ()
		{
			Console.WriteLine("Banner hidden");
		}

		public void Destroy ()
		{
			Console.WriteLine("Banner destroyed");
		}
	}
}
