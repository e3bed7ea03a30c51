// Stand-in for the AdMob plug-in: BannerView and InterstitialAd hand their calls to AdClient, which
// implements the client interfaces of src/GoogleMobileAds/Common. An ad is ready once its request
// is loaded; what it shows is printed, and nothing leaves this machine.
using System;
using System.Collections.Generic;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize ("SmartBanner");
		private string m_name;

		private AdSize (string p_name) { m_name = p_name; }

		public override string ToString () { return m_name; }
	}

	public class AdRequest {
		public const string TestDeviceSimulator = "SIMULATOR";
		public List<string> TestDevices = new List<string> ();
		public bool ChildDirected;

		public class Builder {
			private AdRequest m_request = new AdRequest ();

			public Builder AddTestDevice (string p_deviceId) {
				m_request.TestDevices.Add (p_deviceId);
				return this;
			}

			public Builder TagForChildDirectedTreatment (bool p_value) {
				m_request.ChildDirected = p_value;
				return this;
			}

			public AdRequest Build () { return m_request; }
		}
	}

	public class BannerView {
		private IGoogleMobileAdsBannerClient m_client = new AdClient ();

		public BannerView (string p_adUnitId, AdSize p_size, AdPosition p_position) { m_client.CreateBannerView (p_adUnitId, p_size, p_position); }

		public void LoadAd (AdRequest p_request) { m_client.LoadAd (p_request); }
		public void Show () { m_client.ShowBannerView (); }
	}

	public class InterstitialAd {
		private IGoogleMobileAdsInterstitialClient m_client = new AdClient ();

		public InterstitialAd (string p_adUnitId) { m_client.CreateInterstitialAd (p_adUnitId); }

		public void LoadAd (AdRequest p_request) { m_client.LoadAd (p_request); }
		public bool IsLoaded () { return m_client.IsLoaded (); }
		public void Show () { m_client.ShowInterstitial (); }
	}
}

namespace GoogleMobileAds
{
	using GoogleMobileAds.Api;

	internal class AdClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient {
		private string m_ad;
		private AdRequest m_request;

		public void CreateBannerView (string p_adUnitId, AdSize p_size, AdPosition p_position) { m_ad = "banner " + p_adUnitId + " (" + p_size + ", " + p_position + ")"; }
		public void CreateInterstitialAd (string p_adUnitId) { m_ad = "interstitial " + p_adUnitId; }

		public void LoadAd (AdRequest p_request) {
			m_request = p_request;
			Console.WriteLine ("AdMob: " + m_ad + " requested" + (p_request.ChildDirected ? ", child-directed" : ""));
		}

		/// <summary>
		/// True as soon as any request is handed over, with no load that can fail; the plug-in
		/// reports true only after an ad has actually arrived.
		/// </summary>
		public bool IsLoaded () { return m_request != null; }

		public void ShowBannerView () { Show (); }
		public void ShowInterstitial () { Show (); }

		private void Show () {
			if (IsLoaded ()) {
				Console.WriteLine ("AdMob: " + m_ad + " shows");
			}
		}

		// The interfaces' members that the scripts never reach.
		public void HideBannerView () { }
		/// <summary>
		/// Empty here, whereas the plug-in's client removes the banner and frees it.
		/// </summary>
		public void DestroyBannerView () { }
		public void DestroyInterstitial () { }
		public void SetInAppPurchaseParams (IInAppPurchaseListener p_listener, string p_androidPublicKey) { }
	}
}
