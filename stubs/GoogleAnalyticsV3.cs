// Stand-in for the Google Analytics plugin (GoogleAnalyticsV3): nothing is sent anywhere, each
// event is printed instead.
using System;

public class GoogleAnalyticsV3
{
	public static readonly GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();

	public void LogEvent (string eventCategory, string eventAction, string eventLabel, long value)
	{
		Console.WriteLine("Analytics event : " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}
}
