/*
 * Runs ad display for the game as one persistent MonoBehaviour across Google Mobile Ads,
 * Chartboost and Unity Ads. Awake sets up the singleton and shows a banner chosen by the two
 * inspector enums. It also preloads an AdMob interstitial and rewarded video, initializes Unity
 * Ads and caches a Chartboost interstitial. Each Show method tries one network, falls back to
 * another when nothing is ready, then requests the next ad so a later call has one loaded.
 * Completed rewarded views add 100 to the "TotalCash" preference and report to a MAinButtonControl
 * found in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ChartboostSDK;
using GoogleMobileAds.Api;
using System;


public class AdsManager : MonoBehaviour
{
	public static bool IsAdWatched, FromPlay;
	public static int currentlevel=0;

	[Header("Admob Id's")]
	[SerializeField] string BannerAdId;
	[SerializeField] string InterstitialAdId;
	[SerializeField] string RewardedVideoId;
	[SerializeField] string UnityAdId;

	public BannerSize Banner_Size;
	public BannerAt Banner_Position;
	public enum BannerSize
	{
		Smart,
		Simple
	}
	public enum BannerAt
	{
		Top,
		Bottom
	}

    
	BannerView AdmobBanner;
	InterstitialAd AdmobInterstitial;
	NativeExpressAdView NativeSmallView, NativeLargeView;
	RewardBasedVideoAd rewardBasedVideo;
	static AdsManager instance;
	/// <summary>
	/// Creates a GameObject with this component when none exists; AddComponent runs Awake at once,
	/// which stores the new component in instance before the getter returns it.
	/// </summary>
	public static AdsManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("AdsManager").AddComponent<AdsManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Keeps the first instance alive across scene loads and destroys any later copy before setup
	/// runs, so SDK initialization and event subscriptions happen once.
	/// </summary>
	void Awake()
	{
		if (instance)
		{
			DestroyImmediate(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		string appId = "ADMOB_APP_ID_PLACEHOLDER";

		MobileAds.Initialize(appId);


		// The four branches cover every combination of the two enums, so exactly one banner is
		// created and shown at startup, which HideBanner relies on.
		if (Banner_Size == BannerSize.Simple && Banner_Position == BannerAt.Top)
		{
			Debug.Log("Simple top");
			ShowBannerAtTop();
		}
		else if (Banner_Size == BannerSize.Simple && Banner_Position == BannerAt.Bottom)
		{
			Debug.Log("Simple Bottom");
			ShowBannerAtBottom();
		}
		else if (Banner_Size == BannerSize.Smart && Banner_Position == BannerAt.Top)
		{
			Debug.Log("smart top");
			ShowSmartBannerAtTop();
		}
		else if (Banner_Size == BannerSize.Smart && Banner_Position == BannerAt.Bottom)
		{
			Debug.Log("smart Bottom");
			ShowSmartBannerAtBottom();
		}


		InitInterstitial();

		InitUnity();

		// Handlers are attached before RequestRewardBasedVideo runs, so callbacks for the first
		// request reach this object.
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		// Called when an ad request has successfully loaded.
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		// Called when an ad request failed to load.
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		// Called when an ad is shown.
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		// Called when the ad starts to play.
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		// Called when the user should be rewarded for watching a video.
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		// Called when the ad is closed.
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		// Called when the ad click caused the user to leave the application.
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

		RequestRewardBasedVideo();

         Chartboost.cacheInterstitial( CBLocation.HomeScreen );

	}


	/// <summary>
	/// Each Init banner method destroys any existing banner before creating one, so at most one
	/// AdmobBanner is alive; the simple top banner uses TopLeft while the others use Top or Bottom.
	/// </summary>
	public void InitSmartBannerAtTop()
	{
		if (AdmobBanner != null)
			AdmobBanner.Destroy();
		AdmobBanner = new BannerView(BannerAdId, AdSize.SmartBanner, AdPosition.Top);

		AdRequest request = new AdRequest.Builder().Build();
		AdmobBanner.LoadAd(request);
	}
	public void InitSmartBannerAtBottom()
	{
		if (AdmobBanner != null)
			AdmobBanner.Destroy();
		AdmobBanner = new BannerView(BannerAdId, AdSize.SmartBanner, AdPosition.Bottom);

		AdRequest request = new AdRequest.Builder().Build();
		AdmobBanner.LoadAd(request);
	}

	public void InitBannerAtTop()
	{
		if (AdmobBanner != null)
			AdmobBanner.Destroy();
		AdmobBanner = new BannerView(BannerAdId, AdSize.Banner, AdPosition.TopLeft);

		AdRequest request = new AdRequest.Builder().Build();
		AdmobBanner.LoadAd(request);
	}
	public void InitBannerAtBottom()
	{
		if (AdmobBanner != null)
			AdmobBanner.Destroy();
		AdmobBanner = new BannerView(BannerAdId, AdSize.Banner, AdPosition.Bottom);

		AdRequest request = new AdRequest.Builder().Build();
		AdmobBanner.LoadAd(request);
	}

	/// <summary>
	/// Each Show banner method rebuilds the banner through its matching Init method, so every call
	/// makes a new ad request before showing.
	/// </summary>
	public void ShowSmartBannerAtTop()
	{
		InitSmartBannerAtTop();
		AdmobBanner.Show();
	}
	public void ShowSmartBannerAtBottom()
	{
		InitSmartBannerAtBottom();
		AdmobBanner.Show();
	}

	public void ShowBannerAtTop()
	{
		InitBannerAtTop();
		AdmobBanner.Show();
	}
	public void ShowBannerAtBottom()
	{
		InitBannerAtBottom();
		AdmobBanner.Show();
	}

	/// <summary>
	/// Only hides the banner; it stays allocated until a Show method replaces it.
	/// </summary>
	public void HideBanner()
	{
		AdmobBanner.Hide();
	}
	public void InitInterstitial()
	{
		AdmobInterstitial = new InterstitialAd(InterstitialAdId);

		AdRequest request = new AdRequest.Builder().Build();
		AdmobInterstitial.LoadAd(request);
	}

	/// <summary>
	/// Prefers the AdMob interstitial, falls back to Chartboost's cached HomeScreen one, and shows
	/// nothing if neither is ready.
	/// </summary>
	public void ShowInterstitial()
	{
		if (AdmobInterstitial.IsLoaded())
		{
			AdmobInterstitial.Show();
		}else if(Chartboost.hasInterstitial(CBLocation.HomeScreen))
		{
			Chartboost.showInterstitial(CBLocation.HomeScreen);
		}

		// Runs whether or not anything was shown, replacing AdmobInterstitial with a fresh
		// instance and request for the next call.
		InitInterstitial();
	}


	void RequestRewardBasedVideo()
	{

		AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request, RewardedVideoId);
	}



	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{

	}

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{

	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{

	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{

	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{

	}


	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	}

	/// <summary>
	/// Credit is a fixed 100 regardless of args.Amount; GetInt returns 0 for a missing key, so a
	/// first reward stores 100, and a balance of 250 becomes 350.
	/// </summary>
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		MonoBehaviour.print("User rewarded with: " + amount.ToString() + " " + type);
        
        PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + 100);
		
		// Expects a MAinButtonControl in the current scene to receive the outcome string.
		MAinButtonControl scriptCalling = (MAinButtonControl)FindObjectOfType(typeof(MAinButtonControl));
		scriptCalling.AdShowedOrNot("Rewarded");
	}


	/*=================Reward based video=============*/

	public void ShowRewardedVideoAd()
	{
		// Fallback order is AdMob, then Chartboost, then Unity Ads; in the last case a Chartboost
		// rewarded video is cached for a later attempt before Unity's is shown.
		if (rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
		}else if(Chartboost.hasRewardedVideo( CBLocation.HomeScreen ))
		{
			Chartboost.showRewardedVideo( CBLocation.HomeScreen );
		}else
		{
			Chartboost.cacheRewardedVideo( CBLocation.HomeScreen );
			ShowUnityRewardedAd();
		}

		// Always re-requests the AdMob rewarded video, even when another network served this call.
		RequestRewardBasedVideo();
	}




	#region unity monetization API

	// Events
	public event EventHandler<EventArgs> OnAdLoaded;
	public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
	public event EventHandler<EventArgs> OnAdOpening;
	public event EventHandler<EventArgs> OnAdStarted;
	public event EventHandler<EventArgs> OnAdClosed;
	public event EventHandler<Reward> OnAdRewarded;
	public event EventHandler<EventArgs> OnAdLeavingApplication;

	public void InitUnity()
	{
		if (!Advertisement.isInitialized)
		{
			Advertisement.Initialize(UnityAdId);
		}
	}

	/// <summary>
	/// When Unity Ads is not ready nothing is shown on this call; InitUnity only initializes if
	/// that has not happened yet.
	/// </summary>
	public void ShowUnityAd()
	{
		if (Advertisement.IsReady())
		{
			Advertisement.Show();
		}
		else
		{
			InitUnity();
		}
	}

	public void ShowUnityRewardedAd()
	{

		

		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;

		// The outcome arrives in HandleShowResult, so rewards from this path are credited there
		// and not in HandleRewardBasedVideoRewarded.
		Advertisement.Show("rewardedVideo", options);

		
	}

	/// <summary>
	/// Mirrors the AdMob reward path: Finished adds 100 TotalCash and reports Rewarded, while
	/// Skipped and Failed report NotRewarded without credit.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		MAinButtonControl scriptCalling = (MAinButtonControl)FindObjectOfType(typeof(MAinButtonControl));
		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log ("The ad was successfully shown.");

				PlayerPrefs.SetInt ("TotalCash", PlayerPrefs.GetInt ("TotalCash") + 100);

				scriptCalling.AdShowedOrNot ("Rewarded");
				break;
			case ShowResult.Skipped:
				Debug.Log ("The ad was skipped before reaching the end.");
				scriptCalling.AdShowedOrNot ("NotRewarded");
				break;
			case ShowResult.Failed:
				Debug.LogError ("The ad failed to be shown.");
				scriptCalling.AdShowedOrNot ("NotRewarded");
				break;
		}
	}

	#endregion

	#region Chart Boost 


	/// <summary>
	/// Chartboost first, then the default Unity Ads placement; the Chartboost cache call runs
	/// afterwards in every case.
	/// </summary>
	public void ShowChartBoostInterstitial()
	{
		if (Chartboost.hasInterstitial( CBLocation.HomeScreen ))
			Chartboost.showInterstitial( CBLocation.HomeScreen );
		else if(Advertisement.IsReady())
		{
			Advertisement.Show();
		}

		Chartboost.cacheInterstitial( CBLocation.HomeScreen );
	}

	/// <summary>
	/// Same as ShowChartBoostInterstitial without the Unity Ads fallback, so nothing is shown when
	/// Chartboost has no interstitial cached.
	/// </summary>
	public void ShowChartBoostInterstitialLoading()
	{
		if (Chartboost.hasInterstitial( CBLocation.HomeScreen ))
			Chartboost.showInterstitial( CBLocation.HomeScreen );
		
		Chartboost.cacheInterstitial( CBLocation.HomeScreen );
	}

	#endregion

}
