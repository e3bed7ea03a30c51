// Stand-in for the AdColony SDK: a zone's video is available once the zone is configured; a video
// shown is printed and then reported to OnVideoFinished. Nothing leaves this machine.
using System;
using System.Collections.Generic;

public static class AdColony {
	public static Action<bool> OnVideoFinished;
	private static List<string> s_zones = new List<string> ();

	public static void Configure (string p_appVersion, string p_appId, params string[] p_zoneIds) {
		s_zones.AddRange (p_zoneIds);
		Console.WriteLine ("AdColony: configured " + p_appId + " for " + string.Join (", ", p_zoneIds));
	}

	public static bool IsVideoAvailable (string p_zoneId) { return s_zones.Contains (p_zoneId); }

	public static void ShowVideoAd (string p_zoneId) {
		if (IsVideoAvailable (p_zoneId)) {
			Console.WriteLine ("AdColony: video shows in " + p_zoneId);
			if (OnVideoFinished != null) {
				OnVideoFinished (true);
			}
		}
	}
}
