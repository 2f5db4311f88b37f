using UnityEngine;

/// <summary>
/// Interstitial ad flow: LoadAd requests an ad and ShowAd displays it, at most once per AdBreak
/// seconds. OnComplete is the callback that lets the game go on.
/// </summary>
public class Advertisment {
	public delegate void Complete();
	public const int AdBreak = 60;
	
	public static Advertisment.Complete OnComplete;
	public static bool Initialized = false;
	public static string GUITEXT = string.Empty;
	public static int CurrentAd = 0;
	public static bool AutoShow = false;
	
	protected static bool AdCached = false;
	protected static int FailedCount = 0;
	protected static float LastAdvertisment = 0f;
	
	//Show the add (if there is cached content and add break is not hit)
	public static void ShowAd ()
	{
		// Within AdBreak (60 s) of the last shown ad, no ad is shown and OnComplete fires straight
		// away. LastAdvertisment starts at 0, so the first call inside the first minute after
		// launch is skipped.
		if(LastAdvertisment < (Time.realtimeSinceStartup - AdBreak))
		{
			
			// Off mobile there is no AdMob, so the callback fires at once to keep the flow moving.
			if(Application.platform != RuntimePlatform.Android && 
			   Application.platform != RuntimePlatform.IPhonePlayer &&
			   OnComplete != null)
			{
				OnComplete.Invoke();
			}
			if(AdCached == true)
			{
				LastAdvertisment = Time.realtimeSinceStartup;
				AdMob.displayInterstital();
				AdCached = false;
				
				if(OnComplete != null) {
					OnComplete.Invoke();
				}
			}
			else
			{
				// No ad is cached yet, so AdmobCached calls ShowAd again once one arrives.
				AutoShow = true;
			}
		}
		else
		{
			if(OnComplete != null) {
				OnComplete.Invoke();
			}
		}
	}
	
	//Load the ad (we can show it later)
	public static void LoadAd ()
	{
		if(AdCached == false)
		{
			// Every load points the callback at LevelLoader.AdIsShown, replacing any earlier
			// handler.
			OnComplete = LevelLoader.AdIsShown;
			
			// The event handlers are attached only once so callbacks do not multiply across loads.
			if(Initialized == false)
			{
				AdMob.interstitialFailedToReceiveAdEvent += FailedAdmob;
				AdMob.interstitialReceivedAdEvent += AdmobCached;
				
				Initialized = true;
			}
			
			AutoShow = false;
			FailedCount = 0;
			GUITEXT = "LOADING";
			AdCached = false;
			
			AdMob.requestInterstital("YOUR_ADMOB_IOS_INTERSTITIAL_ID", "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID");
		}
	}
	
	#region AdMob
	//Execute the OnEventFunction
	private static void FinishedAdmob()
	{
		if(OnComplete != null) {
			CurrentAd ++;
			
			// CurrentAd alternates between 0 and 1.
			if(CurrentAd > 1)
			{
				CurrentAd = 0;
			}
			
			OnComplete();
		}
	}

	//Failed to receive ad
	private static void FailedAdmob(string error)
	{
		GUITEXT = error;
		
		// On a failed load the callback still fires, so the game does not wait on an ad that will
		// never arrive.
		if(OnComplete != null) {
			OnComplete();
		}
	}
	
	//receved and cached ad
	private static void AdmobCached()
	{
		GUITEXT = "CACHED";
		AdCached = true;
		
		if(AutoShow)
		{
			ShowAd();
		}
	}
	#endregion
}
