/*
 * Sets up ads from Unity Ads, Heyzap and AdMob, reports screens to Google Analytics, and stays
 * alive as one object across scene loads. Start runs the whole setup once and in a fixed order:
 * Unity Ads, Heyzap with a first fetch, the analytics tracker if the scene has one, then the AdMob
 * banner and interstitial. Game code calls the show methods, and several of them skip display when
 * the NoAds preference holds the string "true". Rewarded results either become popups built from
 * GameController's popup prefab or are passed as status words to GameUp.doubleReward.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;


public class AllAds : MonoBehaviour {
	
	
	public GoogleMobileAdBanner banner;
	public GoogleAnalyticsV4 GA;
	private const string MY_BANNERS_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
	private const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	/// <summary>
	/// Cached by Instance on first access, so later reads skip the scene search.
	/// </summary>
	protected static AllAds _instance;
	
	/// <summary>
	/// Static, so its value survives scene loads. The first AllAds to wake sets it, and every later
	/// copy destroys itself in Awake, which leaves a single ad manager.
	/// </summary>
	static bool isLoaded = false;
	
	public static AllAds Instance {
		get {
			// The scene is searched only while nothing is cached. FindObjectOfType returns null
			// when no AllAds exists.
			if( _instance == null )
				_instance =  _instance = GameObject.FindObjectOfType(typeof(AllAds)) as AllAds;
			
			return _instance;
		}
	}

	public bool isBannerOnScreen(){
		return banner.IsOnScreen;
	}
	
	void Awake(){
		if (!isLoaded){ 
			// DontDestroyOnLoad keeps this object, along with its banner reference and SDK setup,
			// across scene changes.
			DontDestroyOnLoad(this.gameObject);
			isLoaded = true;
		} else {
			Destroy(this.gameObject);
		}
	}
	
	
	
	// Use this for initialization
	public void Start () {
		
		//Unity Ads Start
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
		
		//HeyzaApp Start
		Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);
		// Video and incentivized ads are fetched right after the SDK starts, so they can be ready
		// when first requested.
		HeyzappFetch();
		

		// Analytics is optional: every configuration step below runs only when a tracker is found.
		GA = GameObject.FindObjectOfType<GoogleAnalyticsV4>();

		if(GA!=null){
			// One tracking ID is assigned to the Android, iOS and other-platform fields, so every
			// build reports under the same ID.
			GA.androidTrackingCode = GA.otherTrackingCode = GA.IOSTrackingCode = "YOUR_GA_TRACKING_ID";
			GA.productName =Application.productName;
			GA.bundleVersion =Application.version;
			GA.bundleIdentifier =Application.bundleIdentifier;
			// The session starts after the name, version and identifier fields are set, and the
			// home screen is logged as its first screen.
			GA.StartSession();
			GA.LogScreen("Home Screen");
		}

		//---- START INIT ADMOBE BANNER -------

		//Init Banner
		SA_Singleton<AndroidAdMobController>.instance.Init(MY_BANNERS_AD_UNIT_ID);
		
		
		
		//init Intersitial
		SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);

		//Other avaliavle methids you may use to configure ad request
		SA_Singleton<AndroidAdMobController>.instance.SetGender(GoogleGender.Male);
		// These targeting values are fixed here and handed to the AdMob controller; none of them
		// comes from the player.
		SA_Singleton<AndroidAdMobController>.instance.AddKeyword("game");
		SA_Singleton<AndroidAdMobController>.instance.SetBirthday(1989, AndroidMonth.MARCH, 18);
		SA_Singleton<AndroidAdMobController>.instance.TagForChildDirectedTreatment(false);

		//Interstitial Start
		StartInterstitialAd();

		//Admob Banner Start
		if(banner == null) { createBanner();}
		// By this point banner holds either the inspector-assigned banner or the one createBanner
		// made. showBanner still respects NoAds.
		showBanner();

		//Never sleep
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
	}
	
	
	#region Delete this Region
	public void createBanner(){
		Debug.Log ("createBanner Banner");
		if(banner == null)  {
			// Creates a smart-size banner anchored at the bottom centre. The null guard stops
			// repeat calls from creating a second banner.
			banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
		}
	}
	#endregion
	
	public void showBanner(){
		// Ads are suppressed only when NoAds is exactly "true". Any other value, or a missing key,
		// still shows the banner.
		if (PlayerPrefs.GetString("NoAds") == "true"){
			return;
		}
		banner.Show();
		Debug.Log ("Showing Banner");
	}
	
	/// <summary>
	/// Same as showBanner but without the NoAds check, so the banner shows regardless of that
	/// preference.
	/// </summary>
	public void showBannerNew(){
		banner.Show();
		Debug.Log ("Showing Banner");
	}
	
	public void hideBanner(){
		Debug.Log ("hideBanner Banner");
		banner.Hide();
	}
	
	
	#region Interstitial Ads
	
	
	/// <summary>
	/// Starts the AdMob interstitial flow and requests the first ad right away, so one can be ready
	/// for ShowInterstitialAd.
	/// </summary>
	void StartInterstitialAd() {
		SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();
		LoadInterstitialAd();
	}

	void LoadInterstitialAd() {
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
	}
	
	public void ShowInterstitialAd() {
		if (PlayerPrefs.GetString("NoAds") == "true"){
			return;
		}
		SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
		
		//Load instersatial immediately after we show one. Most of the time ad will be already loaded. 
		//But if not that's ok cause we check for availability before showing it.
		LoadInterstitialAd();
	}
	
	#endregion
	
	
	//Mix Ads
	public void RandomAdsShow(){
		// The int overload of Range(0,6) yields 0 to 5. Values 1, 2 and 3 pick Unity Ads, and 0, 4
		// and 5 pick Heyzap, an even split. For example, 2 shows Unity and 5 shows Heyzap.
		int RANDOM = UnityEngine.Random.Range(0,6);
		if(RANDOM > 0 && RANDOM < 4){
			ShowUnityAds();
		} else {
			ShowHeyzApp();
		}
	}
	
	public void RandomIncentivizedAdsShow(){
		// Same even split as RandomAdsShow: 1 to 3 go to the Unity rewarded zone, and 0, 4 and 5
		// go to the Heyzap incentivized ad.
		int RANDOM = UnityEngine.Random.Range(0,6);
		if(RANDOM > 0 && RANDOM < 4){
				showUnityAdRewarded();
		} else {
				IncentivizedHeyApp();
		}
	}


	//Unity Video Ads
	public void ShowUnityAds(){
		if (PlayerPrefs.GetString("NoAds") == "true"){
			return;
		}
		// When Unity has no ad ready, the call falls back to the Heyzap interstitial, which checks
		// NoAds again.
		if (Advertisement.isReady ()) {
			Advertisement.Show ();
		} else {
			ShowHeyzApp();
		}
	}
	
	//Unity Reward Video
	public void showUnityAdRewarded() {
	// The rewarded video is requested with no NoAds or readiness check here. The outcome arrives
	// later in resultCallback.
	Advertisement.Show ("rewardedVideoZone", new ShowOptions {
	        resultCallback = result => {
				// The result is matched by its enum name. Each of the three outcomes spawns a
				// popup from GameController's prefab with its own title, name and action word, and
				// only Finished passes "addreward".
				if(result.ToString() == "Finished"){
					GameController GC = FindObjectOfType<GameController>();
					GameObject popup = GC.popup;
					
					GameObject tempPop = Instantiate(popup) as GameObject;
					tempPop.GetComponent<PopUp>().setPopUp("Video Reward","You have been rewarded with 100 Cash.", "CONTINUE", "addreward");
					tempPop.name = "VideoCompleted";
					// SetParent with false keeps the popup's local position and scale, so it lays
					// out under the GameController object as in the prefab.
					tempPop.gameObject.transform.SetParent (GC.gameObject.transform, false);
				}
				if(result.ToString() == "Skipped"){
					GameController GC = FindObjectOfType<GameController>();
					GameObject popup = GC.popup;
					
					GameObject tempPop = Instantiate(popup) as GameObject;
					tempPop.GetComponent<PopUp>().setPopUp("Video Skipped","You have skipped the video.", "CONTINUE", "ok");
					tempPop.name = "VideoSkipped";
					tempPop.gameObject.transform.SetParent (GC.gameObject.transform, false);
				}
				if(result.ToString() == "Failed"){
					GameController GC = FindObjectOfType<GameController>();
					GameObject popup = GC.popup;
					
					GameObject tempPop = Instantiate(popup) as GameObject;
					tempPop.GetComponent<PopUp>().setPopUp("Connection Failure","Check your internet connection!", "CONTINUE", "ok");
					tempPop.name = "VideoFailure";
					tempPop.gameObject.transform.SetParent (GC.gameObject.transform, false);
				}
	        }
	    });
	}

	//HeyzApp Start
	public void HeyzappFetch(){
		// Prefetches both video kinds; interstitials are not fetched here.
		Heyzap.HZVideoAd.Fetch();
		Heyzap.HZIncentivizedAd.Fetch();
	}
	
	
	//HeyzApp Interstitial Ad
	public void ShowHeyzApp(){
		if (PlayerPrefs.GetString("NoAds") == "true"){
			return;
		}
		Heyzap.HZInterstitialAd.show();
	}
	
	//HeyzApp Video Show
	public void HZVidoAdsShow(){
		// Shows a Heyzap video only when one is loaded. Otherwise nothing happens and no fetch is
		// made.
		if(Heyzap.HZVideoAd.IsAvailable()){
			Heyzap.HZVideoAd.Show();
		}
	}


	//HeyzApp Show Incentivized Ads
	public void IncentivizedHeyApp(){
		
		// When an incentivized ad is available, it is shown and a listener is set that turns
		// Heyzap state strings into popups for fetch failure, completion (reward action) and
		// incompletion.
		if (Heyzap.HZIncentivizedAd.isAvailable()) {
			Heyzap.HZIncentivizedAd.show();
			Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
			{
				if (adState.Equals("fetched_failed"))
				{
					GameController GC = FindObjectOfType<GameController>();
					GameObject popup = GC.popup;
					
					GameObject tempPop = Instantiate(popup) as GameObject;
					tempPop.GetComponent<PopUp>().setPopUp("Connection Failure","Check your internet connection!", "CONTINUE", "ok");
					tempPop.name = "VideoFailure";
					tempPop.gameObject.transform.SetParent (GC.gameObject.transform, false);
				}
				if (adState.Equals("incentivized_result_complete"))
				{
					GameController GC = FindObjectOfType<GameController>();
					GameObject popup = GC.popup;
					
					GameObject tempPop = Instantiate(popup) as GameObject;
					tempPop.GetComponent<PopUp>().setPopUp("Video Reward","You have been rewarded with 100 Cash.", "CONTINUE", "addreward");
					tempPop.name = "VideoCompleted";
					tempPop.gameObject.transform.SetParent (GC.gameObject.transform, false);
				}
				if (adState.Equals("incentivized_result_incomplete"))
				{
					GameController GC = FindObjectOfType<GameController>();
					GameObject popup = GC.popup;
					
					GameObject tempPop = Instantiate(popup) as GameObject;
					tempPop.GetComponent<PopUp>().setPopUp("Video Skipped","You have skipped the video.", "CONTINUE", "ok");
					tempPop.name = "VideoSkipped";
					tempPop.gameObject.transform.SetParent (GC.gameObject.transform, false);
				}
			};
			Heyzap.HZIncentivizedAd.setDisplayListener(listener);
		} else {
			// With no ad available, the player gets a "Video Unavailable" popup instead of a
			// reward.
			GameController GC = FindObjectOfType<GameController>();
			GameObject popup = GC.popup;
			
			GameObject tempPop = Instantiate(popup) as GameObject;
			tempPop.GetComponent<PopUp>().setPopUp("Video Unavailable","Check your internet connection or Try again later.", "OK", "ok");
			tempPop.name = "VideoNotAvailable";
			tempPop.gameObject.transform.SetParent (GC.gameObject.transform, false);
		}
		
		// Runs on every path, so a new incentivized ad is requested whether or not one was just
		// shown.
		Heyzap.HZIncentivizedAd.fetch();
	} 
	
	
	
	public void doubleYourRewardHeyApp() {
		// Tries the Unity rewarded zone first, then the Heyzap incentivized ad, and reports
		// "failed" when neither is ready. GameUp.doubleReward receives "completed", "incomplete"
		// or "failed" for each outcome.
		if(Advertisement.IsReady("rewardedVideoZone")){
			Advertisement.Show ("rewardedVideoZone", new ShowOptions {
		        resultCallback = result => {
					// Unity results map Finished to completed, Skipped to incomplete and Failed to
					// failed.
					if(result.ToString() == "Finished"){
		        		FindObjectOfType<GameUp>().doubleReward("completed");
					}
					if(result.ToString() == "Skipped"){
						FindObjectOfType<GameUp>().doubleReward("incomplete");
					}
					if(result.ToString() == "Failed"){
						FindObjectOfType<GameUp>().doubleReward("failed");
					}
		        }
		    });
		}else if (Heyzap.HZIncentivizedAd.isAvailable()) {
			Heyzap.HZIncentivizedAd.show();
			Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
			{
				if (adState.Equals("fetched_failed"))
				{
					FindObjectOfType<GameUp>().doubleReward("failed");
				}
				if (adState.Equals("incentivized_result_complete"))
				{
					FindObjectOfType<GameUp>().doubleReward("completed");
				}
				if (adState.Equals("incentivized_result_incomplete"))
				{
					FindObjectOfType<GameUp>().doubleReward("incomplete");
				}
			};
			Heyzap.HZIncentivizedAd.setDisplayListener(listener);
		} else {
			FindObjectOfType<GameUp>().doubleReward("failed");   
		}
		// Fetched on every path, as in IncentivizedHeyApp, so the next ad can be loaded.
		Heyzap.HZIncentivizedAd.fetch();
	}
}
