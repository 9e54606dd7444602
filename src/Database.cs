/// <summary>
/// Process-wide play count, race mode and coins, plus an interstitial shortcut to the ad manager.
/// </summary>
public static class Database
{
	public static int playCount;
	public static RaceMode racemode;
	public static int coins;

	public static void ShowInterstitials ()
	{
		AndroidAdsManager.instance.ShowInterstitial();
	}
}
