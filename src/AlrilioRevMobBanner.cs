/*
 * Runs the game's ads across three SDKs. Full-screen requests go to Chartboost, which caches an
 * interstitial in Awake; when Chartboost reports a load failure, the AdMob interstitial is shown
 * or requested instead. Banners come only from AdMob and sit at the bottom of the screen.
 * ShowBanner and HideBanner show and hide them and set isBannerHiding, which RevMob's AdDidReceive
 * callback reads to hide a RevMob banner that arrives while banners should be off. Chartboost's
 * events are static, so handlers are attached in OnEnable and detached in OnDisable, and OnDestroy
 * releases the native AdMob objects.
 */
using UnityEngine;
using System.Collections.Generic;
using ChartboostSDK;
using GoogleMobileAds;
using GoogleMobileAds.Api;


public class AlrilioRevMobBanner : MonoBehaviour, IRevMobListener
{

	/// <summary>
	/// Per-platform RevMob app ids, keyed by platform name.
	/// </summary>
	private static readonly Dictionary<string, string> REVMOB_APP_IDS = new Dictionary<string, string>()
    {
        {"Android","YOUR_REVMOB_ANDROID_APP_ID"},
        {"IOS","YOUR_REVMOB_IOS_APP_ID"},
    };

	// Revmob Code
	private RevMob revmob; 
	// Used to handle fullscreen ads 
	private RevMobFullscreen fs; 
	// Used to handle banner ads 
	private RevMobBanner revmobBanner; 
	// Used to handle link ads 
	private RevMobLink link;

	// Admob Code
	private BannerView admobBannerView;
	private InterstitialAd admobInterstitial;
	/// <summary>
	/// Set when an AdMob interstitial fails to load and after one is closed; cleared when one loads
	/// or when a new one is built. LoadAdmobInterstitial reads it to decide whether to throw the
	/// current object away.
	/// </summary>
	private bool admobInterstitialFailed = false;

	#region MonoBehaviour_Functions

	/// <summary>
	/// Starts true and is cleared only by ShowBanner; HideBanner and OnDestroy set it again.
	/// AdDidReceive reads it to keep a newly received RevMob banner hidden.
	/// </summary>
	private bool isBannerHiding = true;

	void Awake()
	{
		// Asking Chartboost to cache at startup means an interstitial can already be stored by the
		// time ShowFullScreenAd runs.
		Chartboost.cacheInterstitial(CBLocation.Default);
	}

	void Update()
	{
	}

	void OnEnable()
	{


		// Chartboost's events are static, so they keep this component's handlers until those are
		// removed. Pairing this call with DeregisterChartboostListener in OnDisable stops a
		// disabled or destroyed instance from still getting callbacks.
		RegisterChartboostListener();

		
	}

	void OnDisable()
	{

		DeregisterChartboostListener();

	}

	void OnDestroy() 
	{
		// The native AdMob objects are released explicitly, and only those created so far are
		// non-null.
		if (admobBannerView != null)
		{
			admobBannerView.Destroy();
		}
		if (admobInterstitial != null)
		{
			admobInterstitial.Destroy();
		}
		isBannerHiding = true;
	}

	#endregion

	#region ShowingFunctions

	/// <summary>
	/// Only Chartboost is asked here; the AdMob interstitial is reached solely through
	/// didFailToLoadInterstitial. The banner is hidden at the same time and isBannerHiding is set,
	/// so it stays hidden until ShowBanner is called again.
	/// </summary>
	public void ShowFullScreenAd()
	{
		ShowChartboostInterstitial();
		HideBanner();
	}

	// 1. CHARTBOOST INTERSTITIAL CALLS 
	private void ShowChartboostInterstitial()
	{
		Chartboost.showInterstitial(CBLocation.Default);
	}

	// 2. REVMOB INTERSTITIAL CALLS 

	private void ShowRevmobInterstitial()
	{
		if( revmob != null )
		{
			// The returned handle is kept in fs so UserClosedTheAd can hide and release it.
			fs = revmob.ShowFullscreen(); 
		}
	}

	private bool ValidAdmobInterstitial()
	{
		// True only when an object exists and has finished loading. An object that is still
		// loading, or one that failed, gives false.
		return admobInterstitial != null && admobInterstitial.IsLoaded();
	}

	// Request Interstitial from Admob server
	private void LoadAdmobInterstitial()
	{
		// There are three outcomes. A loaded ad returns at once. A missing or failed object is
		// replaced and a new request is sent. An object that exists but has neither loaded nor
		// failed is left alone, so repeated calls don't stack requests.
		if( ValidAdmobInterstitial() ) return;

		if( admobInterstitialFailed || admobInterstitial == null )
		{
			// Get rid of a previous interstitial if there
			if( admobInterstitial != null )
			{
				// unsubscribe from events
				admobInterstitial.OnAdLoaded -= HandleAdmobInterstitialLoaded;
				// Handlers are removed before Destroy so the discarded object no longer holds
				// references into this component.
				admobInterstitial.OnAdFailedToLoad -= HandleAdmobInterstitialFailedToLoad;
				admobInterstitial.OnAdOpening -= HandleAdmobInterstitialOpened;
				admobInterstitial.OnAdClosed -= HandleAdmobInterstitialClosed;
				admobInterstitial.OnAdLeavingApplication -= HandleAdmobInterstitialLeftApplication;

				// dispose of it
				admobInterstitial.Destroy();
			}

			// Start fresh
			admobInterstitialFailed = false;

			string adUnitId = "YOUR_ADMOB_AD_UNIT_ID";

			// The failure flag was cleared just above, so only a failure of this new request can
			// set it again.
			admobInterstitial = new InterstitialAd(adUnitId);

			// Register for ad events.
			admobInterstitial.OnAdLoaded += HandleAdmobInterstitialLoaded;
			admobInterstitial.OnAdFailedToLoad += HandleAdmobInterstitialFailedToLoad;
			admobInterstitial.OnAdOpening += HandleAdmobInterstitialOpened;
			admobInterstitial.OnAdClosed += HandleAdmobInterstitialClosed;
			admobInterstitial.OnAdLeavingApplication += HandleAdmobInterstitialLeftApplication;
			
			AdRequest request = new AdRequest.Builder().Build();
			
			// Load the interstitial with the request.
			admobInterstitial.LoadAd(request);

		}
		else
		{
		}
	}

	/// <summary>
	/// With no object, this call only starts a load and shows nothing, so a later call is needed to
	/// display the ad. A loaded ad is shown. An unloaded ad is retried only after a failure;
	/// otherwise nothing happens.
	/// </summary>
	private void ShowAdmobInterstitial()
	{
		if( admobInterstitial == null )
		{
			LoadAdmobInterstitial();
		}
		// show the admob interstitial
		else if( admobInterstitial.IsLoaded() )
		{
			admobInterstitial.Show();
		}
		else
		{
			if( admobInterstitialFailed )
			{
				LoadAdmobInterstitial();
			}
		}
	}

	// Posts the text to the Debug Console.
	public void HandleAdmobInterstitialLoaded(object sender, System.EventArgs args)
	{		
		AlrilioLog.LogDebug("HandleAdmobInterstitialLoaded event received.");
		admobInterstitialFailed = false;
	}

	public void HandleAdmobInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		AlrilioLog.LogDebug("HandleAdmobInterstitialFailedToLoad event received.");

		admobInterstitialFailed = true;
	}

	public void HandleAdmobInterstitialOpened(object sender, System.EventArgs args)
	{
		AlrilioLog.LogDebug("HandleAdmobInterstitialOpened event received.");
	}

	public void HandleAdmobInterstitialClosing(object sender, System.EventArgs args)
	{
		AlrilioLog.LogDebug("HandleAdmobInterstitialClosing event received.");
	}
	
	public void HandleAdmobInterstitialClosed(object sender, System.EventArgs args)
	{
		AlrilioLog.LogDebug("HandleAdmobInterstitialClosed event received.");

		// Marking the closed ad as failed makes LoadAdmobInterstitial replace it with a new object
		// and send a new request, so an ad is being prepared for the next fallback.
		admobInterstitialFailed = true;
		LoadAdmobInterstitial();
	}

	public void HandleAdmobInterstitialLeftApplication(object sender, System.EventArgs args)
	{
		AlrilioLog.LogDebug("HandleAdmobInterstitialLeftApplication event received.");
	}

	public void ShowBanner()
	{
		// The flag is cleared first, so a RevMob banner that arrives afterwards is left visible by
		// AdDidReceive.
		isBannerHiding = false;
		ShowAdmobBanner();
	}

	// AdMob Banner 

	private void LoadAdmobBanner()
	{
		// The view is built once and kept. A failed load sets it back to null, so the next show
		// builds it again.
		if( admobBannerView == null )
		{

			string adUnitId = "YOUR_ADMOB_AD_UNIT_ID";

			admobBannerView = new BannerView( adUnitId, AdSize.SmartBanner, AdPosition.Bottom );

			// Called when an ad request has successfully loaded.
			admobBannerView.OnAdLoaded += HandleAdmobBannerLoaded;
			// Called when an ad request failed to load.
			admobBannerView.OnAdFailedToLoad += HandleAdmobBannerFailedToLoad;
			// Called when an ad is clicked.
			admobBannerView.OnAdOpening += HandleAdmobBannerOpened;
			// Called when the user returned from the app after an ad click.
			admobBannerView.OnAdClosed += HandleAdmobBannerClosed;
			// Called when the ad click caused the user to leave the application.
			admobBannerView.OnAdLeavingApplication += HandleAdmobBannerLeftApplication;

			// The view is hidden before loading, so the ShowBanner call that creates it shows
			// nothing. The banner appears on the next ShowBanner, when the view already exists and
			// Show is called.
			AdRequest request = new AdRequest.Builder().Build();
			
			// Load the banner with the request.
			admobBannerView.Hide();
			admobBannerView.LoadAd(request);
		}
	}

	private void ShowAdmobBanner()
	{
		// show the banner
		if( admobBannerView != null )
		{
			admobBannerView.Show();
		}
		else
		{
			LoadAdmobBanner();
		}
	}

	// Posts the text to the Debug Console.
	public void HandleAdmobBannerLoaded(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleAdmobBannerLoaded event received.");
	}
	
	public void HandleAdmobBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleAdmobBannerFailedToLoad event received.");
		// Destroying and nulling the failed view makes the next ShowBanner build a fresh view and
		// request again, instead of showing the failed one.
		admobBannerView.Destroy();
		admobBannerView = null;
	}

	public void HandleAdmobBannerOpened(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleAdmobBannerOpened event received.");
	}
	
	public void HandleAdmobBannerClosing(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleAdmobBannerClosing event received.");
	}
	
	public void HandleAdmobBannerClosed(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleAdmobBannerClosed event received.");
	}
	
	public void HandleAdmobBannerLeftApplication(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleAdmobBannerLeftApplication event received.");
	}


	private void HideAdmobBanner()
	{
		if( admobBannerView != null )
		{
			admobBannerView.Hide();
		}
	}

	// Hide all banners that's visible
	public void HideBanner()
	{
		isBannerHiding = true;
		
		// isBannerHiding is set before the call, so it stays true even when hiding throws. The
		// exception is logged and not passed on.
		try { HideAdmobBanner(); }
		catch (System.Exception exception){
			Debug.Log("hide banner error message " + exception.Message);
		}
	}

	#endregion

	#region RevmobCallingFunction

	public void OpenLink()
	{
		// Each call creates a new link ad, replaces the one held in link, and opens it straight
		// away.
		link = revmob.CreateLink();
		link.Open();
	}
	
	public void ShowPopup()
	{
		revmob.ShowPopup();	
	}
	#endregion

	#region RevmobCallBackFunction

	public void SessionIsStarted()
	{
		Debug.Log("Session started.");
		// Once a session has started, the RevMob environment details are printed to the log.
		revmob.PrintEnvironmentInformation();
	}

	public void SessionNotStarted(string revMobAdType)
	{
		Debug.Log("Session not started.");
	}

	public void AdDidReceive(string revMobAdType)
	{
		Debug.Log("Ad did receive.");

		//hide the banner when loaded 
        if (isBannerHiding && revmobBanner != null)
        {
            // This runs only while isBannerHiding is true. A banner that arrives after HideBanner
            // is hidden at once, while one that arrives after ShowBanner is left alone.
            revmobBanner.Hide();
        }
	}

	public void AdDidFail(string revMobAdType)
	{
		Debug.Log("Ad did fail.");
	}
	
	public void AdDisplayed(string revMobAdType)
	{
		Debug.Log("Ad displayed.");
	}
	
	public void UserClickedInTheAd(string revMobAdType)
	{
		Debug.Log("Ad clicked.");
	}
	
	public void UserClosedTheAd(string revMobAdType)
	{
		Debug.Log("Ad closed.");

		// A closed fullscreen ad is released and the field cleared so it is never shown again. Other
		// ads, such as a popup, leave fs null.
		if (fs != null)
		{
			fs.Hide();
			fs.Release();
			fs = null;
		}
	}

	public void InstallDidReceive(string message)
	{
		Debug.Log("Install received");
	}
	
	public void InstallDidFail(string message)
	{
		Debug.Log("Install not received");
	}
	
	public void EulaIsShown()
	{
		Debug.Log("Eula is displayed");
	}
	
	public void EulaAccepted()
	{
		Debug.Log("Eula was accepted");
	}
	
	public void EulaRejected()
	{
		Debug.Log("Eula was rejected");
	}

	#endregion

	//
	// Chartboost CALLBACKS
	//

	void RegisterChartboostListener()
	{
		// Interstitials 
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		// Each handler added here is removed by the matching line in DeregisterChartboostListener.
		// A handler added to one list but not the other would leave a subscription behind after
		// OnDisable.
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		// More Apps 
		Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
		Chartboost.didDismissMoreApps += didDismissMoreApps;
		Chartboost.didCloseMoreApps += didCloseMoreApps;
		Chartboost.didClickMoreApps += didClickMoreApps;
		Chartboost.didCacheMoreApps += didCacheMoreApps;
		Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
		Chartboost.didDisplayMoreApps += didDisplayMoreApps;
		Chartboost.didFailToRecordClick += didFailToRecordClick;
		// Rewarded Videos 
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		// In Play 
		Chartboost.didCacheInPlay += didCacheInPlay;
		Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
		Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
	}

	void DeregisterChartboostListener()
	{
		// Interstitials 
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		// More Apps 
		Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
		Chartboost.didDismissMoreApps -= didDismissMoreApps;
		Chartboost.didCloseMoreApps -= didCloseMoreApps;
		Chartboost.didClickMoreApps -= didClickMoreApps;
		Chartboost.didCacheMoreApps -= didCacheMoreApps;
		Chartboost.shouldDisplayMoreApps -= shouldDisplayMoreApps;
		Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
		Chartboost.didFailToRecordClick -= didFailToRecordClick;
		// Rewarded Videos 
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
		// In Play 
		Chartboost.didCacheInPlay -= didCacheInPlay;
		Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
		Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
	}

	// INTERSTITIAL CALLBACKS

	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
	{
		// We failed to load the interstitial - try loading through AdMob 
		ShowAdmobInterstitial();
	}

	/// <summary>
	/// Apart from the load-failure fallback above and the shouldDisplay callbacks returning true,
	/// the Chartboost handlers below have empty bodies and only fill the event signatures.
	/// </summary>
	void didDismissInterstitial(CBLocation location)
	{
	}

	void didCloseInterstitial(CBLocation location)
	{
	}

	void didClickInterstitial(CBLocation location)
	{
	}

	void didCacheInterstitial(CBLocation location)
	{
	}

	bool shouldDisplayInterstitial(CBLocation location)
	{
		// Return true if you want to allow the interstitial to be displayed. 
		return true;
	}

	void didDisplayInterstitial(CBLocation location)
	{
	}

	// MORE APPS CALLBACKS

	void didFailToLoadMoreApps(CBLocation location, CBImpressionError error)
	{
	}

	void didDismissMoreApps(CBLocation location)
	{
	}

	void didCloseMoreApps(CBLocation location)
	{
	}

	void didClickMoreApps(CBLocation location)
	{
	}

	void didCacheMoreApps(CBLocation location)
	{
	}

	bool shouldDisplayMoreApps(CBLocation location)
	{
		// Return true if you want to allow the More Apps to be displayed. 
		return true;
	}

	void didDisplayMoreApps(CBLocation location)
	{
	}

	void didFailToRecordClick(CBLocation location, CBClickError error)
	{
	}

	// REWARDED VIDEOS VIDEO CALLBACKS

	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
	{
	}

	void didDismissRewardedVideo(CBLocation location)
	{
	}

	void didCloseRewardedVideo(CBLocation location)
	{
	}

	void didClickRewardedVideo(CBLocation location)
	{
	}

	void didCacheRewardedVideo(CBLocation location)
	{
	}

	bool shouldDisplayRewardedVideo(CBLocation location)
	{
		// Return true if you want to allow the pre-roll video to be displayed.
		// In this case we are always showing it:
		return true;
	}

	void didCompleteRewardedVideo(CBLocation location, int reward)
	{
		// Rewarded Video presented to user and user completed the video. 
	}

	void didDisplayRewardedVideo(CBLocation location)
	{
	}

	// IN PLAY CALLBACKS

	void didCacheInPlay(CBLocation location)
	{
	}

	void didFailToLoadInPlay(CBLocation location, CBImpressionError error)
	{
	}

	void didPauseClickForConfirmation()
	{
	}

	#region END OF CHARTBOOST

	/// <summary>
	/// These public methods have empty bodies, so calling them has no effect.
	/// </summary>
	public void VideoLoaded()
	{
	}

	public void VideoNotCompletelyLoaded()
	{
	}

	public void VideoStarted()
	{
	}

	public void VideoFinished()
	{
	}

	public void RewardedVideoLoaded()
	{
	}

	public void RewardedVideoNotCompletelyLoaded()
	{
	}

	public void RewardedVideoStarted()
	{
	}

	public void RewardedVideoFinished()
	{
	}

	public void RewardedVideoCompleted()
	{
	}

	public void RewardedPreRollDisplayed()
	{
	}

	#endregion
}
