// Stand-in for the Chartboost SDK: an interstitial is ready at a location once it is cached there;
// what it shows is printed, and nothing leaves this machine.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public class CBLocation {
		public static readonly CBLocation GameScreen = new CBLocation ("Game Screen");
		private string m_name;

		private CBLocation (string p_name) { m_name = p_name; }

		public override string ToString () { return m_name; }
	}

	public static class Chartboost {
		private static List<CBLocation> s_cached = new List<CBLocation> ();

		public static void cacheInterstitial (CBLocation p_location) {
			s_cached.Add (p_location);
			Console.WriteLine ("Chartboost: interstitial cached at " + p_location);
		}

		public static bool hasInterstitial (CBLocation p_location) { return s_cached.Contains (p_location); }

		public static void showInterstitial (CBLocation p_location) {
			if (hasInterstitial (p_location)) {
				Console.WriteLine ("Chartboost: interstitial shows at " + p_location);
			}
		}
	}
}
