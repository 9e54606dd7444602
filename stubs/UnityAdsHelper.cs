// Stand-in for the Unity Ads helper script (UnityAdsHelper), an ad service that can't be reached
// here: nothing is played, the placement asked for is printed.
using System;

public static class UnityAdsHelper
{
	public static void ShowAd (string zone, bool handleResult)
	{
		Console.WriteLine("Unity Ads : showing placement " + zone);
	}
}
