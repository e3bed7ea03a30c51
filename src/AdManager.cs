using UnityEngine;
using GoogleMobileAds.Api;
using ChartboostSDK;
using GoogleMobileAds;

/// <summary>
/// Holds the AdMob banner and interstitial, caches a Chartboost interstitial and configures
/// AdColony; survives scene loads and exposes itself through instance.
/// </summary>
public class AdManager : MonoBehaviour {
	public static AdManager instance = null;
	public const string ADMOB_BANNER_ANDROID = "YOUR_ADMOB_BANNER_ANDROID_ID";
	public const string ADMOB_INTER_ANDROID = "YOUR_ADMOB_INTERSTITIAL_ANDROID_ID";
	public const string ADMOB_BANNER_IOS = "YOUR_ADMOB_BANNER_IOS_ID";
	public const string ADMOB_INTER_IOS = "YOUR_ADMOB_INTERSTITIAL_IOS_ID";

	public const string DEVICE_ID = "YOUR_TEST_DEVICE_ID_1";
	public const string DEVICE_ID2 = "YOUR_TEST_DEVICE_ID_2";

	public BannerView admobBannerView;
	public InterstitialAd admobInterstitialView;

	/// <summary>
	/// Only the Android interstitial ID is used here, whatever the platform; every request is
	/// tagged for child-directed treatment.
	/// </summary>
	void RequestAdmobInterstitial() {
		string admobId = ADMOB_INTER_ANDROID;

		admobInterstitialView = new InterstitialAd (admobId);
		AdRequest request = new AdRequest.Builder ().TagForChildDirectedTreatment(true).Build ();
		admobInterstitialView.LoadAd (request);
	}
	
	void RequestAdmobBanner() {
		string admobId = ADMOB_BANNER_ANDROID;

		admobBannerView = new BannerView (admobId, AdSize.SmartBanner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder ().TagForChildDirectedTreatment(true).Build ();
		admobBannerView.LoadAd (request);
	}

	/// <summary>
	/// Test variant: registers the simulator and two test devices so real ads are not served to
	/// them.
	/// </summary>
	void TestAdmobInterstitial() {
		string admobId = ADMOB_INTER_ANDROID;
		
		admobInterstitialView = new InterstitialAd (admobId);
		AdRequest request = new AdRequest.Builder ().AddTestDevice (AdRequest.TestDeviceSimulator).AddTestDevice (DEVICE_ID).AddTestDevice (DEVICE_ID2).TagForChildDirectedTreatment(true).Build ();
		admobInterstitialView.LoadAd (request);
	}
	
	void TestAdmobBanner() {
		string admobId = ADMOB_BANNER_ANDROID;
		
		admobBannerView = new BannerView (admobId, AdSize.SmartBanner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder ().AddTestDevice (AdRequest.TestDeviceSimulator).AddTestDevice (DEVICE_ID).AddTestDevice (DEVICE_ID2).TagForChildDirectedTreatment(true).Build ();
		foreach (string devices in request.TestDevices) {
			Debug.Log ("-----DEVICES: " + devices);
		}
		admobBannerView.LoadAd (request);
	}

	// Use this for initialization
	void Start () {
		// Keeps the ad objects alive across scene changes so the banner is not rebuilt per scene.
		DontDestroyOnLoad (gameObject);

		RequestAdmobBanner ();
		RequestAdmobInterstitial ();
		Debug.Log ("SHOW ADMOB BANNER NOW");
		// Show is called right after LoadAd, before the banner has finished loading.
		admobBannerView.Show ();


		Chartboost.cacheInterstitial (CBLocation.GameScreen);

		Debug.Log ("SHOW ADMOB BANNER NOW");
		admobBannerView.Show ();	
		
		AdColony.OnVideoFinished = OnVideoFinished; 		// set a callback method for when ad's are finished presenting. Delegate with a cross promo argument as parameter, return nothing
		AdColony.Configure(  								// use AdColony.Configure:
			"version:1.0.7,store:google",  					// current version of your app, which is stored with the user's activities)
			"YOUR_ADCOLONY_APP_ID",           // Android game app ID provided by AdColony
			new string[] { "YOUR_ADCOLONY_ZONE_ID" }                  // one or more zone IDs provided by AdColony
			);

		// Set last, so instance stays null until every ad network has been set up; callers that
		// read it earlier get null.
		instance = this;
	}
	
	/// <summary>
	/// Called by AdColony when a video ad ends; ad_was_shown is only logged.
	/// </summary>
	void OnVideoFinished(bool ad_was_shown) {				  // the callback method
		Debug.Log ("On Video Finished");
	}
}
