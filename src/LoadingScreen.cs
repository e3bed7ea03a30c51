/*
 * A loading overlay that outlives the scene change. Callers instantiate the prefab and set
 * levelName in the same frame, so the value is in place before Start runs. Start raises
 * GameManager.s_isLoading and schedules LoadLevel after 1.4 seconds. LoadLevel then loads the
 * target scene, sets the animator's "canExit" flag and, when the target is "game", tries to show
 * one interstitial ad. Exit clears the flag and destroys the overlay; nothing in this class calls
 * Exit.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class LoadingScreen : MonoBehaviour
{
	public string levelName = "game";
	
	// Use this for initialization
	void Awake () {
		// Without this the overlay would be destroyed by the scene load it starts, and EndLoading
		// and Exit could no longer run.
		DontDestroyOnLoad(gameObject);
	}

	private void EndLoading()
	{
		GetComponent<Animator>().SetBool("canExit", true);
		Debug.Log ("LOADED: " + levelName);
		if (levelName == "game")
		{
			if (AdManager.instance != null)
			{
				// The integer Random.Range excludes the maximum, so firstNetwork is 0 to 3 and
				// chooses which network is tried first. Each branch falls through the others in a
				// fixed order and shows at most one ad. For example, 2 tries Unity Ads, then
				// AdMob, then Chartboost, then AdColony.
				int firstNetwork = Random.Range(0, 4);
				if (firstNetwork == 0)
				{
					Debug.Log ("ADMOBLOADED: " + AdManager.instance.admobInterstitialView.IsLoaded());
					if (AdManager.instance.admobInterstitialView.IsLoaded())
					{
						AdManager.instance.admobInterstitialView.Show();
					} else 
					if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.GameScreen))
					{
						ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.GameScreen);
					} else
					if (UnityEngine.Advertisements.Advertisement.IsReady())
					{
						UnityEngine.Advertisements.Advertisement.Show();
					} else
					if (AdColony.IsVideoAvailable("YOUR_ADCOLONY_ZONE_ID"))
					{
						AdColony.ShowVideoAd("YOUR_ADCOLONY_ZONE_ID");
					}
				} else
				if (firstNetwork == 1)
				{
					Debug.Log ("CHARTBOOSTLOADED: " + ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.GameScreen));
					if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.GameScreen))
					{
						ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.GameScreen);
					} else 
					if (UnityEngine.Advertisements.Advertisement.IsReady())
					{
						UnityEngine.Advertisements.Advertisement.Show();
					} else
					if (AdManager.instance.admobInterstitialView.IsLoaded())
					{
						AdManager.instance.admobInterstitialView.Show();
					} else
					if (AdColony.IsVideoAvailable("YOUR_ADCOLONY_ZONE_ID"))
					{
						AdColony.ShowVideoAd("YOUR_ADCOLONY_ZONE_ID");
					}
				} else
				if (firstNetwork == 2)
				{
					if (UnityEngine.Advertisements.Advertisement.IsReady())
					{
						UnityEngine.Advertisements.Advertisement.Show();
					} else
					if (AdManager.instance.admobInterstitialView.IsLoaded())
					{
						AdManager.instance.admobInterstitialView.Show();
					} else 
					if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.GameScreen))
					{
						ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.GameScreen);
					} else
					if (AdColony.IsVideoAvailable("YOUR_ADCOLONY_ZONE_ID"))
					{
						AdColony.ShowVideoAd("YOUR_ADCOLONY_ZONE_ID");
					}
				} else
				if (firstNetwork == 3)
				{
					if (AdColony.IsVideoAvailable("YOUR_ADCOLONY_ZONE_ID"))
					{
						AdColony.ShowVideoAd("YOUR_ADCOLONY_ZONE_ID");
					} else
					if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.GameScreen))
					{
						ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.GameScreen);
					} else 
					if (UnityEngine.Advertisements.Advertisement.IsReady())
					{
						UnityEngine.Advertisements.Advertisement.Show();
					} else
					if (AdManager.instance.admobInterstitialView.IsLoaded())
					{
						AdManager.instance.admobInterstitialView.Show();
					}
				}
			}
		}
	}
	
	private void LoadLevel()
	{
		Application.LoadLevel(levelName);
		// EndLoading runs in the same call as the load request, so the exit animation and the ad
		// start together.
		EndLoading();
	}
	
	// Use this for initialization
	void Start () {
		GameManager.s_isLoading = true;
		// Invoke finds the method by its name string, so renaming LoadLevel silently stops the
		// load.
		Invoke("LoadLevel", 1.4f);
	}
	
	public void Exit()
	{
		GameManager.s_isLoading = false;
		Destroy(gameObject);
	}
}
