/*
 * Drives the game through Host command lines ("wait", "tap", "drag", "key") and checks the outcome
 * through Engine.s_objects, the scripts' static fields, the printed "sound: " lines and the prefs
 * file. Console output is captured per test, and Output() returns and clears it, so each check
 * sees only the lines printed since the last call. The helpers build on each other: Start reaches
 * the menu, Choose enters a level, and Detonate, Miss, PlaceAll and Finish play it. Most test
 * waits are tuned to the game's timers, such as the menu appearing after five seconds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, as Unity's is: the tests run one at a time, each from a
// fresh start of the host.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for each test, so every test gets its own captured output and its
/// own temporary prefs file, which Dispose deletes.
/// </summary>
public class GameTests : IDisposable {
	private readonly StringWriter m_output = new StringWriter ();
	/// <summary>
	/// GetTempFileName creates the file empty; Start overwrites it with the test's saved prefs.
	/// </summary>
	private readonly string m_prefs = Path.GetTempFileName ();

	public GameTests () {
		// Debug.Log and AudioSource both write to Console, so logs and every "sound: " line end up
		// in m_output.
		Console.SetOut (m_output);
	}

	public void Dispose () {
		File.Delete (m_prefs);
	}

	/// <summary>
	/// A fresh start with the given saved prefs ("Level1Star=3") and a fixed random seed, on to
	/// the menu.
	/// </summary>
	private void Start (params string[] p_prefs) {
		Host.Start ();
		// The prefs file is written and PlayerPrefs is pointed at it after Host.Start and before
		// the first wait. PlayerPrefs reads its file only once, on first use, so the file must be
		// in place before anything reads the prefs.
		File.WriteAllLines (m_prefs, p_prefs);
		PlayerPrefs.s_file = m_prefs;
		// A fixed seed makes the random choices repeat from run to run, so counts and orders seen
		// in one run hold in the next.
		UnityEngine.Random.InitState (7);
		// The menu appears after five seconds (the first test checks it is absent at 4.9 and
		// present at 5.1), so 5.2 lands just past it.
		Run ("wait 5.2");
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
		// Clearing the builder makes the next call return only text printed after this point.
		m_output.GetStringBuilder ().Clear ();
		return text;
	}

	private static GameObject Find (string p_name) {
		// Returns the first object in engine order with that name, or null when none exists; the
		// tests rely on the null to assert absence.
		return Engine.s_objects.Find (g => g.name == p_name);
	}

	private static List<BoneStats> Bones () {
		// Bones come back in s_objects order, so Bones()[0] is always the same bone within a
		// round.
		return Engine.s_objects.Select (g => g.GetComponent<BoneStats> ()).Where (b => b != null).ToList ();
	}

	private static float DinoX (int p_level) {
		// Dinosaurs sit 2.4 apart from x = -6: level 1 is at -6, level 3 at -1.2, level 6 at 6.
		return -6 + (p_level - 1) * 2.4f;
	}

	private static int Count (string p_text, string p_part) {
		// Counts matching lines rather than matches, so a line containing the text twice counts
		// once.
		return p_text.Split ('\n').Count (l => l.Contains (p_part));
	}

	/// <summary>
	/// From the menu: taps the level's dinosaur, then the difficulty's button, and waits for the
	/// loading screen to exit in the game.
	/// </summary>
	private void Choose (int p_level, int p_difficulty) {
		// The dinosaur row is at y = 2, and the difficulty buttons sit at y = -5 + 2d: difficulty
		// 1 is at -3, 2 at -1 and 3 at 1. The one-second wait lets the popup open; the two-second
		// wait lets the loading screen exit, which takes between 1.5 and 2 seconds.
		Run (Tap (DinoX (p_level), 2), "wait 1", Tap (DinoX (p_level), -5 + 2 * p_difficulty), "wait 2");
	}

	private static string Tap (float p_x, float p_y) {
		// InvariantCulture keeps a decimal point, so -1.2 is never written -1,2 under a
		// comma-decimal culture.
		return string.Format (CultureInfo.InvariantCulture, "tap {0} {1}", p_x, p_y);
	}

	private void Drag (BoneStats p_bone, Vector3 p_to) {
		Vector3 from = p_bone.transform.position;
		// The drag starts at the bone's current position, so it grabs the bone wherever it has
		// landed.
		Run (string.Format (CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.x, from.y, p_to.x, p_to.y));
	}

	/// <summary>
	/// Taps the risen detonator and waits for the bones to land.
	/// </summary>
	private void Detonate () {
		// After 2.5 seconds the detonator has risen to (0, 0), where the tap hits it. The
		// three-second wait lets the freed bones fall and rest.
		Run ("wait 2.5", "tap 0 0", "wait 3");
	}

	/// <summary>
	/// Lifts the bone two units and drops it there, below every bone's place.
	/// </summary>
	private void Miss (BoneStats p_bone) {
		// Dropping the bone two units up counts as one mistake, as the miss test shows.
		Drag (p_bone, p_bone.transform.position + new Vector3 (0, 2, 0));
	}

	private void PlaceAll () {
		foreach (BoneStats bone in Bones ()) {
			// Bones() is evaluated once, so the loop drags every bone that existed when it started
			// back to its origPos.
			Drag (bone, bone.origPos);
		}
	}

	/// <summary>
	/// Blows the bones, drops the first one away from its place p_misses times, puts every bone
	/// home and waits for the results' stars.
	/// </summary>
	private void Finish (int p_misses) {
		Detonate ();
		for (int i = 0; i < p_misses; i++) {
			Miss (Bones ()[0]);
			// The 1.5-second wait is needed because a bone still falling from the last drop cannot
			// be taken, as Bone_StillMovingCannotBeTaken shows.
			Run ("wait 1.5");
		}
		PlaceAll ();
		// The results appear about two seconds after the last bone is placed; 4.5 seconds leaves
		// room for them and their stars.
		Run ("wait 4.5");
	}

	private static int Stars (string p_dino) {
		// Counts the enabled sprites under the first child's "gold" child, one per saved star
		// shown on the menu.
		return Find (p_dino).transform.GetChild (0).FindChild ("gold").Cast<Transform> ().Count (t => t.GetComponent<SpriteRenderer> ().enabled);
	}

	[Fact]
	public void Start_SetsUpTheAdsAndShowsTheMenuAfterFiveSeconds () {
		Host.Start ();
		Run ("wait 4.9");
		string output = Output ();
		Assert.Contains ("AdMob: banner YOUR_ADMOB_BANNER_ANDROID_ID (SmartBanner, Top) requested", output);
		Assert.Contains ("AdMob: banner YOUR_ADMOB_BANNER_ANDROID_ID (SmartBanner, Top) shows", output);
		Assert.True (AdManager.instance.admobInterstitialView.IsLoaded ());
		Assert.True (Chartboost.hasInterstitial (CBLocation.GameScreen));
		Assert.True (AdColony.IsVideoAvailable ("YOUR_ADCOLONY_ZONE_ID"));
		Assert.Null (Find ("DinoLevelManager"));
		// Together with the 4.9-second wait, this brackets the five-second point at which the
		// menu's objects appear.
		Run ("wait 0.2");
		Assert.NotNull (Find ("DinoLevelManager"));
		Assert.Null (Find ("GoToMain"));
		Assert.NotNull (Find ("AdManager"));
		Assert.NotNull (Find ("SfxManager"));
	}

	[Fact]
	public void Menu_ShowsSavedStarsAndGreysLockedDinosaurs () {
		Start ("Level1Star=3", "Level2Star=1");
		Assert.Equal (3, Stars ("minidinos_0"));
		Assert.Equal (1, Stars ("minidinos_5"));
		Assert.Equal (0, Stars ("minidinos_4"));
		Assert.Equal (Color.white, Find ("minidinos_4").GetComponent<SpriteRenderer> ().color);
		Assert.Equal (Color.grey, Find ("minidinos_3").GetComponent<SpriteRenderer> ().color);
		Assert.False (Find ("minidinos_3").transform.GetChild (0).gameObject.activeInHierarchy);
		Assert.False (Find ("minidinos_1").activeInHierarchy);
		// Compared as strings, so the float positions are checked at ToString's rounding rather
		// than exactly.
		Assert.Equal (new Vector3 (DinoX (3), 2, -0.1f).ToString (), Find ("rays").transform.position.ToString ());
	}

	[Theory]
	[InlineData (2, 0, false, "minidinos_2")]
	[InlineData (3, 0, true, "minidinos_1")]
	[InlineData (3, 3, true, null)]
	public void Menu_SixthDinosaurAndItsRaysNeedFifteenStars (int p_level5, int p_level6, bool p_sixthShown, string p_rays) {
		// Levels 1 to 4 give 12 stars. With level 5 at 2 the total is 14, so the sixth dinosaur
		// stays hidden and the rays mark minidinos_2. With level 5 at 3 the total is 15, so the
		// sixth dinosaur shows and the rays move to minidinos_1. With level 6 also at 3, no rays
		// are left.
		Start ("Level1Star=3", "Level2Star=3", "Level3Star=3", "Level4Star=3", "Level5Star=" + p_level5, "Level6Star=" + p_level6);
		Assert.Equal (p_sixthShown, Find ("minidinos_1").activeInHierarchy);
		Assert.Equal (p_sixthShown, Find ("minidinos_1").GetComponent<SpriteRenderer> ().color.Equals (Color.white));
		Assert.False (Find ("price").activeInHierarchy);
		GameObject rays = Find ("rays");
		Assert.Equal (p_rays == null, rays == null);
		if (rays != null) {
			Assert.Equal ((Vector2)Find (p_rays).transform.position, (Vector2)rays.transform.position);
		}
	}

	[Fact]
	public void Menu_TapOpensThePopupOverTheDinosaur_TapAwayOrEscapeClosesIt () {
		Start ();
		Output ();
		Run (Tap (DinoX (1), 2), "wait 1");
		// The sounds must come in exactly this order, with nothing between them.
		Assert.Equal (new[] { "sound: on", "sound: bone2", "sound: off" }, Output ().Split ('\n', StringSplitOptions.RemoveEmptyEntries));
		Assert.Equal (0, Find ("minidinos_0").transform.eulerAngles.z);
		Assert.True (DifficultySelectManager.s_isOpen);
		Assert.Equal (new Vector3 (DinoX (1), 1, 0).ToString (), Find ("hard").transform.position.ToString ());
		// A tap far from the popup closes it; the closed popup's "hard" button sits at y = -6.
		Run ("tap 5 -4", "wait 1");
		Assert.Contains ("sound: bone3", Output ());
		Assert.False (DifficultySelectManager.s_isOpen);
		Assert.Equal (-6, Find ("hard").transform.position.y);
		Run (Tap (DinoX (1), 2), "wait 1", "key escape", "wait 1");
		Assert.False (DifficultySelectManager.s_isOpen);
	}

	[Fact]
	public void Menu_LockedDinosaurIgnoresTheTap () {
		Start ();
		Output ();
		Run (Tap (DinoX (2), 2), "wait 1");
		Assert.DoesNotContain ("sound:", Output ());
		Assert.False (DifficultySelectManager.s_isOpen);
		Assert.Equal (0, Find ("minidinos_5").transform.eulerAngles.z);
	}

	[Fact]
	public void Difficulty_LoadsTheGameWithItsBonesBehindTheLoadingScreen () {
		Start ();
		Run (Tap (DinoX (1), 2), "wait 1");
		Output ();
		// A y of -1 is difficulty 2, matching "difficulty2/diplodocus" below.
		Run (Tap (DinoX (1), -1));
		Assert.Contains ("sound: bone2", Output ());
		Assert.True (GameManager.s_isLoading);
		Run ("wait 1.5");
		Assert.NotNull (Find ("loading"));
		Assert.Equal ("difficulty2/diplodocus", GameManager.s_loadBones);
		Assert.Equal (4, Find ("diplodocus").transform.childCount);
		Run ("wait 0.5");
		Assert.Null (Find ("loading"));
		Assert.False (GameManager.s_isLoading);
	}

	[Fact]
	public void Menu_AfterAGame_BlocksTapsUntilTheLoadingScreenExits_ThenTheFirstTapOpensThePopup () {
		Start ();
		Choose (1, 1);
		// The first tap at 1.5 seconds is ignored because the menu's loading screen is still up;
		// after 0.5 more seconds the next tap opens the popup.
		Run ("key escape", "wait 1.5");
		Assert.NotNull (Find ("DinoLevelManager"));
		Output ();
		Run (Tap (DinoX (1), 2));
		Assert.DoesNotContain ("sound:", Output ());
		Run ("wait 0.5", Tap (DinoX (1), 2), "wait 1");
		Assert.True (DifficultySelectManager.s_isOpen);
	}

	[Fact]
	public void EnteringAGame_TriesOneInterstitial_EachNetworkFirstInOneOrder () {
		Start ();
		HashSet<string> shown = new HashSet<string> ();
		// Plays up to 20 games and stops once all four networks have shown. Each game must print
		// exactly one " shows" line, and the network name is the text before its colon.
		for (int i = 0; i < 20 && shown.Count < 4; i++) {
			Output ();
			Choose (1, 1);
			string[] shows = Output ().Split ('\n').Where (l => l.Contains (" shows")).ToArray ();
			Assert.Single (shows);
			shown.Add (shows[0].Split (':')[0]);
			Run ("key escape", "wait 2");
		}
		Assert.Equal (new[] { "AdColony", "AdMob", "Chartboost", "Unity Ads" }, shown.OrderBy (n => n));
	}

	[Fact]
	public void Detonator_RisesWithItsSound_ATapBlowsTheBombsAndFreesTheBones_ASecondTapDoesNothing () {
		Start ();
		Run (Tap (DinoX (1), 2), "wait 1", Tap (DinoX (1), -3));
		// Each bomb grows toward 1.5 over frames: its first change of scale is a step, not the whole.
		Dictionary<Transform, float> firstScales = new Dictionary<Transform, float> ();
		// Sampling 225 frames of 0.02 seconds covers 4.5 seconds of the bombs growing.
		for (int i = 0; i < 225; i++) {
			Run ("wait 0.02");
			// ThrowBombs may not exist yet in early frames, so an empty array stands in and the
			// loop skips that frame.
			foreach (Transform bomb in Find ("ThrowBombs")?.transform.Cast<Transform> () ?? new Transform[0]) {
				// Records each bomb's first scale that differs from 1. A value between 1.01 and
				// 1.2 shows that the bomb grows in steps rather than jumping to its full size.
				if (bomb.localScale.x != 1 && !firstScales.ContainsKey (bomb)) {
					firstScales[bomb] = bomb.localScale.x;
				}
			}
		}
		Transform bombs = Find ("ThrowBombs").transform;
		Assert.Equal (bombs.childCount, firstScales.Count);
		Assert.All (firstScales.Values, s => Assert.InRange (s, 1.01f, 1.2f));
		Assert.InRange (bombs.childCount, 3, 5);
		Assert.Contains ("sound: detonatorUp", Output ());
		Assert.Equal (new Vector3 (0, 0, -1), Find ("detonator").transform.position);
		Assert.All (Bones (), b => Assert.True (b.GetComponent<Rigidbody2D> ().isKinematic));
		Run ("tap 0 0", "wait 1");
		string output = Output ();
		// One "sound: bomb" line is expected per bomb.
		Assert.Equal (bombs.childCount, Count (output, "sound: bomb"));
		Assert.Contains ("sound: descend", output);
		Assert.Contains ("sound: boom", output);
		Assert.All (bombs.Cast<Transform> (), b => Assert.False (b.gameObject.activeInHierarchy));
		Assert.All (Bones (), b => Assert.False (b.GetComponent<Rigidbody2D> ().isKinematic));
		Assert.True (BlowBomb.s_hasDetonated);
		Assert.Equal (3, GameManager.s_totalPieces);
		Run ("tap 0 0", "wait 1");
		Assert.DoesNotContain ("sound:", Output ());
	}

	[Fact]
	public void Bone_DroppedOnItsPlaceSnapsHome_ElsewhereIsAMistake () {
		Start ();
		Choose (1, 1);
		Detonate ();
		BoneStats bone = Bones ()[0];
		Output ();
		Miss (bone);
		Assert.Contains ("sound: error", Output ());
		Assert.Equal (1, BoneControls.s_mistakes);
		Run ("wait 1.5");
		Drag (bone, bone.origPos);
		Assert.Matches ("sound: bone[123]", Output ());
		Assert.True (bone.hasSet);
		Assert.Equal (bone.origPos, bone.transform.position);
		Assert.Equal (Color.white, bone.GetComponent<SpriteRenderer> ().color);
		Assert.Equal (1, BoneControls.s_mistakes);
	}

	[Fact]
	public void Bone_StillMovingCannotBeTaken () {
		Start ();
		Choose (1, 1);
		Detonate ();
		BoneStats bone = Bones ()[0];
		Miss (bone);
		Output ();
		// The drag comes straight after the miss with no wait, so the bone is still moving, and
		// nothing sounds or counts.
		Drag (bone, bone.origPos);
		Assert.False (bone.hasSet);
		Assert.Equal (1, BoneControls.s_mistakes);
		Assert.DoesNotContain ("sound:", Output ());
	}

	[Fact]
	public void LastBone_EndsTheRound_ResultsFollowTwoSecondsLater () {
		Start ();
		Choose (1, 1);
		Detonate ();
		Output ();
		PlaceAll ();
		string output = Output ();
		Assert.Contains ("sound: music stops", output);
		Assert.Contains ("sound: win", output);
		Assert.True (GameManager.s_isGameEnded);
		Run ("wait 1.9");
		// Before the results appear, the back button has already moved below y = -10.
		Assert.True (Find ("back").transform.position.y < -10);
		Assert.Null (Find ("results"));
		Run ("wait 0.2");
		Assert.NotNull (Find ("results"));
	}

	[Theory]
	[InlineData (1, 3)]
	[InlineData (2, 2)]
	[InlineData (3, 2)]
	[InlineData (4, 1)]
	public void Results_StarsByMistakes_ThreeSaveTheDifficulty (int p_mistakes, int p_stars) {
		Start ();
		Choose (1, 3);
		Output ();
		Finish (p_mistakes);
		Assert.Equal (p_mistakes, BoneControls.s_mistakes);
		Assert.Equal (p_stars, Find ("gold").transform.Cast<Transform> ().Count (t => t.gameObject.activeInHierarchy));
		Assert.Equal (p_stars, Count (Output (), "sound: star"));
		Assert.Equal (p_stars == 3 ? 3 : 0, PlayerPrefs.GetInt ("Level1Star", 0));
		Assert.Equal (p_stars == 3, File.ReadAllText (m_prefs).Contains ("Level1Star=3"));
	}

	[Fact]
	public void Results_SavedStarsOnlyRise () {
		Start ("Level1Star=2");
		Choose (1, 1);
		Finish (0);
		// Difficulty 1 with no mistakes leaves the saved 2 as it is; the later difficulty 3 run
		// raises it to 3.
		Assert.Equal ("Level1Star=2", File.ReadAllText (m_prefs).Trim ());
		Run ("tap -3 -2", "wait 2");
		Choose (1, 3);
		Finish (0);
		Assert.Equal ("Level1Star=3", File.ReadAllText (m_prefs).Trim ());
	}

	[Fact]
	public void Results_MenuRestartAndNext () {
		Start ();
		Choose (1, 1);
		Finish (0);
		// The result buttons sit on y = -2: restart at x = 0, next at x = 3 and menu at x = -3.
		Run ("tap 0 -2", "wait 2");
		Assert.Null (Find ("results"));
		Assert.NotNull (Find ("diplodocus"));
		Finish (0);
		Run ("tap 3 -2", "wait 2");
		Assert.NotNull (Find ("parasaurolophus"));
		Assert.Equal ("difficulty1/parasaurolophus", GameManager.s_loadBones);
		Finish (0);
		Run ("tap -3 -2", "wait 2");
		Assert.NotNull (Find ("DinoLevelManager"));
	}

	[Theory]
	[InlineData (0, 5, GameManager.LEVEL_NAME_1)]
	[InlineData (3, 5, GameManager.LEVEL_NAME_6)]
	[InlineData (3, 6, GameManager.LEVEL_NAME_1)]
	public void Results_NextCyclesFiveLevels_SixFromFifteenStars (int p_level5, int p_level, string p_next) {
		// With level 5 at 0 the total is 12 stars, so "next" from level 5 goes back to level 1.
		// With level 5 at 3 the total is 15, so "next" goes to level 6, and from level 6 it goes
		// to level 1.
		Start ("Level1Star=3", "Level2Star=3", "Level3Star=3", "Level4Star=3", "Level5Star=" + p_level5);
		Choose (p_level, 1);
		Finish (0);
		Run ("tap 3 -2", "wait 2");
		Assert.Equal ("difficulty1/" + p_next, GameManager.s_loadBones);
		Assert.NotNull (Find (p_next));
	}

	[Theory]
	[InlineData ("tap -7 4")]
	[InlineData ("key escape")]
	public void Game_BackOrEscapeBeforeTheEnd_GoesToTheMenu (string p_command) {
		Start ();
		Choose (1, 1);
		Run (p_command, "wait 2");
		Assert.NotNull (Find ("DinoLevelManager"));
		Assert.Null (Find ("Main Camera"));
	}

	[Fact]
	public void Game_EscapeAfterTheEnd_WaitsForTheResults () {
		Start ();
		Choose (1, 1);
		Detonate ();
		PlaceAll ();
		// An escape right after the last bone is ignored. After three more seconds the results are
		// up, and escape then leads to the menu.
		Run ("key escape", "wait 2");
		Assert.Null (Find ("DinoLevelManager"));
		Run ("wait 1", "key escape", "wait 2");
		Assert.NotNull (Find ("DinoLevelManager"));
	}
}
