using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	/// <summary>
	/// Internal to the plugin. There is one Fire method per ad lifecycle event, and only
	/// FireAdFailedToLoad carries data.
	/// </summary>
	internal interface IAdListener {
		// Called when an ad is loaded.
		void FireAdLoaded();
		
		// Called when an ad fails to load.
		void FireAdFailedToLoad(string message);
		
		// Called when an ad opens an overlay.
		void FireAdOpened();
		
		// Called when an ad is in the process of leaving the application.
		void FireAdClosing();
		
		// Called when an ad expands/collapses to reveal the full screen
		// overlay.
		void FireAdClosed();
		
		// Called when an ad leaves the application, and the AdMob return-URL
		// has already been opened.
		void FireAdLeftApplication();
	}
}
