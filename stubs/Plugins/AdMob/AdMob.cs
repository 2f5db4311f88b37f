// Stand-in for the AdMob ads plugin (class AdMob: interstitial request/display and its events).
// A plain stand-in: a request is answered at once with "an interstitial arrived"
// (interstitialReceivedAdEvent); display shows nothing. Counts are kept for tests.
using System;

public static class AdMob
{
	public static event Action interstitialReceivedAdEvent;
#pragma warning disable 67   // never raised: every request is answered with an ad
	public static event Action<string> interstitialFailedToReceiveAdEvent;
#pragma warning restore 67

	public static int InterstitialRequests;
	public static int InterstitialsDisplayed;
	public static bool InterstitialReady;

	public static void requestInterstital(string iOSAdUnitId, string androidAdUnitId)
	{
		InterstitialRequests++;
		InterstitialReady = true;
		if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent();
	}

	public static void displayInterstital()
	{
		InterstitialsDisplayed++;
		InterstitialReady = false;
	}
}
