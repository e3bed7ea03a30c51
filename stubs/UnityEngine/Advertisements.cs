// Stand-in for Unity Ads, which the engine sets up at launch with no call of the scripts: ready
// from the start; what it shows is printed, and nothing leaves this machine.
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement {
		public static bool IsReady () { return true; }
		public static void Show () { Console.WriteLine ("Unity Ads: video shows"); }
	}
}
