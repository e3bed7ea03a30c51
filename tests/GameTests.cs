using System;
using System.IO;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, as Unity's is: the tests run one at a time, each from a
// fresh start of the host.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests : IDisposable {
	private readonly StringWriter m_output = new StringWriter ();
	private readonly string m_prefs = Path.GetTempFileName ();

	public GameTests () {
		Console.SetOut (m_output);
	}

	public void Dispose () {
		File.Delete (m_prefs);
	}

	/// <summary>
	/// A fresh start with the given saved prefs ("Level1Star=3") and a fixed random seed.
	/// </summary>
	private void Start (params string[] p_prefs) {
		Host.Start ();
		File.WriteAllLines (m_prefs, p_prefs);
		PlayerPrefs.s_file = m_prefs;
		UnityEngine.Random.InitState (7);
	}

	private void Run (params string[] p_lines) {
		foreach (string line in p_lines) {
			Host.Run (line);
		}
	}

	/// <summary>
	/// What was printed since the last call.
	/// </summary>
	private string Output () {
		string text = m_output.ToString ();
		m_output.GetStringBuilder ().Clear ();
		return text;
	}

	private static GameObject Find (string p_name) {
		return Engine.s_objects.Find (g => g.name == p_name);
	}

	[Fact]
	public void Start_SetsUpTheAdsAndShowsTheMenuAfterFiveSeconds () {
		Start ();
		Run ("wait 4.9");
		string output = Output ();
		Assert.Contains ("AdMob: banner YOUR_ADMOB_BANNER_ANDROID_ID (SmartBanner, Top) requested", output);
		Assert.Contains ("AdMob: banner YOUR_ADMOB_BANNER_ANDROID_ID (SmartBanner, Top) shows", output);
		Assert.True (AdManager.instance.admobInterstitialView.IsLoaded ());
		Assert.True (Chartboost.hasInterstitial (CBLocation.GameScreen));
		Assert.True (AdColony.IsVideoAvailable ("YOUR_ADCOLONY_ZONE_ID"));
		Assert.Null (Find ("DinoLevelManager"));
		Run ("wait 0.2");
		Assert.NotNull (Find ("DinoLevelManager"));
		Assert.Null (Find ("GoToMain"));
		Assert.NotNull (Find ("AdManager"));
		Assert.NotNull (Find ("SfxManager"));
	}
}
