// The start: plays the Unity player's part. It registers the scenes and prefabs, built in code
// with only the objects, names, tags, layers and inspector values that the scripts look up
// (placeholder sizes, no art), loads the first scene, runs frames and feeds input from typed
// commands, one a line on standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	/// <summary>
	/// Printed once at start and again for any line that matches no command, including one with a
	/// malformed number.
	/// </summary>
	public const string USAGE = "commands: tap X Y | drag X1 Y1 X2 Y2 | key escape | wait SECONDS | show";
	/// <summary>
	/// The order sets each level's number, index plus one, and each name also ends a prefab path
	/// and becomes a dinosaur's boneName.
	/// </summary>
	private static readonly string[] s_levelNames = { GameManager.LEVEL_NAME_1, GameManager.LEVEL_NAME_2, GameManager.LEVEL_NAME_3,
		GameManager.LEVEL_NAME_4, GameManager.LEVEL_NAME_5, GameManager.LEVEL_NAME_6 };
	// The menu's dinosaurs by level, 1 to 6.
	private static readonly string[] s_dinoNames = { "minidinos_0", "minidinos_5", "minidinos_4", "minidinos_3", "minidinos_2", "minidinos_1" };
	// Each bone's assembled place; difficulty N holds the first 2 + N of them.
	private static readonly Vector2[] s_bonePlaces = { new Vector2 (-1.5f, 0.6f), new Vector2 (0, 0.9f), new Vector2 (1.5f, 0.6f),
		new Vector2 (-0.8f, -0.3f), new Vector2 (0.8f, -0.3f) };
	/// <summary>
	/// The last pointer position sent to the engine; key and wait frames reuse it, so the pointer
	/// stays where the last tap or drag left it, or at the origin before any.
	/// </summary>
	private static Vector3 s_pointer;

	/// <summary>
	/// Reads until standard input ends, when ReadLine returns null.
	/// </summary>
	public static void Main () {
		Start ();
		Console.WriteLine (USAGE);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Run (line);
		}
	}

	/// <summary>
	/// A fresh start: registers the scenes and prefabs and builds the first scene.
	/// </summary>
	public static void Start () {
		// This must come first: on a second Start, Reset swaps every static collection, the scene
		// table among them, for a new empty one, which would wipe any registrations made before
		// it.
		Engine.Reset ();
		Engine.s_scenes["splash"] = BuildSplash;
		Engine.s_scenes["menu"] = BuildMenu;
		Engine.s_scenes["game"] = BuildGame;
		// A prefab made with a builder stays out of the scene; each Instantiate runs the builder
		// on a fresh copy.
		Resources.s_prefabs["prefabs/loading"] = new GameObject ("loading", BuildLoading);
		Resources.s_prefabs["prefabs/results"] = new GameObject ("results", BuildResults);
		for (int difficulty = 1; difficulty <= 3; difficulty++) {
			foreach (string level in s_levelNames) {
				// Declared inside the loop so each builder captures its own count; the for loop's
				// difficulty is one shared variable, and a closure over it would see its final
				// value 4 and ask for 6 bones. For example, difficulty 2 gives 4 bones under
				// "prefabs/dinosaurs/difficulty2/" plus the level name, for 18 prefabs in all.
				int bones = 2 + difficulty;
				Resources.s_prefabs["prefabs/dinosaurs/difficulty" + difficulty + "/" + level] = new GameObject (level, g => BuildBones (g, bones));
			}
		}
		// The first scene is built directly, before any frame runs, not through a scene load.
		BuildSplash ();
	}

	public static void Run (string p_line) {
		string[] words = p_line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float[] numbers = new float[words.Length];
		for (int i = 1; i < words.Length; i++) {
			// Every word after the first must parse as an invariant-culture number; one failure
			// empties words, so the line falls through to USAGE.
			if (!float.TryParse (words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i])) {
				words = new string[0];
			}
		}
		// The key is the command word plus its argument count, so "tap 3 4" becomes "tap 2", and
		// "tap 3" matches nothing.
		string command = words.Length == 0 ? "" : words[0] + " " + (words.Length - 1);
		if (command == "tap 2") {
			Tap (new Vector3 (numbers[1], numbers[2], 0));
		} else if (command == "drag 4") {
			Vector3 from = new Vector3 (numbers[1], numbers[2], 0);
			Vector3 to = new Vector3 (numbers[3], numbers[4], 0);
			// The first frame presses at the start point, so the press lands on whatever lies
			// there before any movement.
			Frame (true, from, true);
			// Eases in and out over the half second, as a finger does.
			for (int i = 1; i <= 25; i++) {
				float t = i / 25f;
				// This is smoothstep of t: at i = 5, t = 0.2 and the point is 0.104 of the way; at
				// i = 25 it reaches the end. Twenty-five frames of 0.02 s make the half second.
				Frame (true, Vector3.Lerp (from, to, t * t * (3 - 2 * t)), true);
			}
			// Released at the end point with the pointer still present, then lifted in a separate
			// frame, so hover ends only after the release.
			Frame (true, to, false);
			Frame (false, to, false);
		} else if (p_line.Trim () == "key escape") {
			Frame (false, s_pointer, false, KeyCode.Escape);
		} else if (command == "wait 1") {
			// The frame count is the seconds over the fixed 0.02 s step, rounded: wait 1 runs 50
			// frames, wait 0.3 runs 15, and zero or negative runs none.
			for (int i = 0; i < Math.Round (numbers[1] / Time.deltaTime); i++) {
				Frame (false, s_pointer, false);
			}
		} else if (command == "show 0") {
			foreach (GameObject g in Engine.s_objects) {
				SpriteRenderer sprite = g.GetComponent<SpriteRenderer> ();
				if (sprite != null && sprite.enabled && g.activeInHierarchy) {
					// The cast drops z, so the position prints as (x, y); only active objects with
					// an enabled SpriteRenderer are listed.
					Console.WriteLine (g.name + " " + (Vector2)g.transform.position + " " + sprite.color);
				}
			}
		} else {
			Console.WriteLine (USAGE);
		}
	}

	/// <summary>
	/// The pointer goes to the point and presses, releases, then lifts in the next frame.
	/// </summary>
	public static void Tap (Vector3 p_at) {
		// The button is held in the first frame and not in the second, so press and release fall
		// in separate frames at the same point.
		Frame (true, p_at, true);
		Frame (true, p_at, false);
		Frame (false, p_at, false);
	}

	private static void Frame (bool p_pointer, Vector3 p_at, bool p_held, KeyCode p_keyUp = KeyCode.None) {
		s_pointer = p_at;
		Engine.Frame (p_pointer, p_at, p_held, p_keyUp);
	}

	private static GameObject Make (string p_name, Transform p_parent, float p_x, float p_y) {
		GameObject g = new GameObject (p_name);
		// The parent is set before the offset: the parent setter keeps the world position, so
		// setting the offset first would make it a world point instead of one relative to the
		// parent.
		g.transform.parent = p_parent;
		g.transform.localPosition = new Vector3 (p_x, p_y, 0);
		return g;
	}

	private static GameObject Sprite (string p_name, Transform p_parent, float p_x, float p_y, float p_width, float p_height) {
		GameObject g = Make (p_name, p_parent, p_x, p_y);
		g.AddComponent<SpriteRenderer> ().size = new Vector2 (p_width, p_height);
		return g;
	}

	private static BoxCollider2D Collider (GameObject p_object, float p_width, float p_height) {
		BoxCollider2D collider = p_object.AddComponent<BoxCollider2D> ();
		collider.size = new Vector2 (p_width, p_height);
		return collider;
	}

	private static AudioClip Clip (string p_name) {
		return new AudioClip { name = p_name };
	}

	/// <summary>
	/// A button wired, as in the editor, to ButtonSounds and to the script's method.
	/// </summary>
	private static Button AddButton (string p_name, Transform p_parent, float p_x, float p_y, Action p_onClick, bool p_menuSounds) {
		// The Button's size matches the sprite's 1.6 by 0.8, since the engine hit-tests buttons by
		// that size.
		GameObject g = Sprite (p_name, p_parent, p_x, p_y, 1.6f, 0.8f);
		Button button = g.AddComponent<Button> ();
		button.size = new Vector2 (1.6f, 0.8f);
		ButtonSounds sounds = g.AddComponent<ButtonSounds> ();
		// Menu buttons get enter, exit and click sounds; the others get only Click2.
		if (p_menuSounds) {
			button.onPointerEnter = sounds.MouseEnter;
			button.onPointerExit = sounds.MouseExit;
			button.onClick = sounds.Click;
		} else {
			button.onClick = sounds.Click2;
		}
		// Appended after the sound, so the sound's handler runs before the script's method.
		button.onClick += p_onClick;
		return button;
	}

	private static void BuildSplash () {
		GameObject camera = new GameObject ("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera> ();
		Sprite ("splash", null, 0, 0, 16, 10);
		GameObject sfx = new GameObject ("SfxManager");
		SfxManager manager = sfx.AddComponent<SfxManager> ();
		manager.source = sfx.AddComponent<AudioSource> ();
		// The twelve clips, each named as its field.
		foreach (FieldInfo field in typeof (SfxManager).GetFields ().Where (f => f.FieldType == typeof (AudioClip))) {
			field.SetValue (manager, Clip (field.Name));
		}
		// AddComponent runs each behaviour's Awake at once, so SfxManager already has its source
		// and clips when these two wake.
		new GameObject ("AdManager").AddComponent<AdManager> ();
		new GameObject ("GoToMain").AddComponent<GoToMain> ();
	}

	private static void BuildMenu () {
		GameObject levels = new GameObject ("DinoLevelManager");
		for (int i = 0; i < 6; i++) {
			// This maps a name back to its level: minidinos_0 is level 1, minidinos_5 is level 2,
			// and minidinos_1 is level 6. The x position runs from -6 for level 1 to 6 for level 6
			// in steps of 2.4.
			int level = Array.IndexOf (s_dinoNames, "minidinos_" + i) + 1;
			GameObject dino = Sprite ("minidinos_" + i, levels.transform, -6 + (level - 1) * 2.4f, 2, 1.6f, 1.6f);
			dino.GetComponent<SpriteRenderer> ().color = level == 1 ? Color.white : Color.grey;
			Collider (dino, 1.6f, 1.6f);
			SelectDino selectDino = dino.AddComponent<SelectDino> ();
			selectDino.boneName = s_levelNames[level - 1];
			selectDino.level = level;
			// The path dino/starholder/gold holds three hidden stars, stars_6 to stars_8, at x
			// -0.5, 0 and 0.5.
			GameObject gold = Make ("gold", Make ("starholder", dino.transform, 0, 0).transform, 0, -1.1f);
			for (int star = 0; star < 3; star++) {
				Sprite ("stars_" + (6 + star), gold.transform, (star - 1) * 0.5f, 0, 0.4f, 0.4f).GetComponent<SpriteRenderer> ().enabled = false;
			}
			// Level 6 gets a price label, and the dinosaur with all its children starts inactive
			// in the hierarchy.
			if (level == 6) {
				Sprite ("price", dino.transform, 0, -1.1f, 1, 0.4f);
				dino.SetActive (false);
			}
		}
		levels.AddComponent<DinoLevelManager> ().rays = new GameObject ("rays", g => {
			g.AddComponent<SpriteRenderer> ().size = new Vector2 (2.4f, 2.4f);
			g.AddComponent<RotateMe> ();
		});

		GameObject select = Make ("DifficultySelectManager", null, 0, -1);
		// FindWithTag returns only active objects with this tag.
		select.tag = "difficultySelect";
		DifficultySelectManager manager = select.AddComponent<DifficultySelectManager> ();
		Transform canvas = Make ("Canvas", select.transform, 0, 0).transform;
		// The background starts at one hundredth of its height; the three buttons share one place,
		// world (0, -6), because the canvas sits at y -1.
		Sprite ("bg", canvas, 0, 0, 2.4f, 6).transform.localScale = new Vector3 (1, 0.01f, 1);
		AddButton ("easy", canvas, 0, -5, manager.LoadEasy, true);
		AddButton ("medium", canvas, 0, -5, manager.LoadMedium, true);
		AddButton ("hard", canvas, 0, -5, manager.LoadHard, true);
	}

	private static void BuildGame () {
		GameObject camera = new GameObject ("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera> ();
		GameManager game = camera.AddComponent<GameManager> ();
		new GameObject ("music") { tag = "bmg" }.AddComponent<AudioSource> ();
		AddButton ("back", null, -7, 4, game.Back, false).gameObject.tag = "backButton";
		// The collider matches the 60 by 1 sprite centred at y -3.5, spanning x -30 to 30.
		Collider (Sprite ("ground", null, 0, -3.5f, 60, 1), 60, 1);
		Sprite ("background bone", null, 0, 3, 4, 1).AddComponent<BackgroundBones> ();

		GameObject throwing = new GameObject ("ThrowBombs");
		// Bomb prefab: no gravity, drag 5, and a LineRenderer on a fuse child handed to
		// FuseConnector.
		throwing.AddComponent<ThrowBombs> ().bomb = new GameObject ("bomb", g => {
			g.AddComponent<SpriteRenderer> ().size = new Vector2 (0.6f, 0.6f);
			Collider (g, 0.6f, 0.6f);
			Rigidbody2D body = g.AddComponent<Rigidbody2D> ();
			body.gravityScale = 0;
			body.drag = 5;
			g.AddComponent<FuseConnector> ().lr = Make ("fuse", g.transform, 0, 0).AddComponent<LineRenderer> ();
		});

		GameObject detonator = Sprite ("detonator", null, 0, 0, 1.5f, 1.5f);
		detonator.transform.position = new Vector3 (0, 0, -1);
		Collider (detonator, 1.5f, 1.5f).isTrigger = true;
		Animation push = detonator.AddComponent<Animation> ();
		// These are two events 0.3 s apart, named after methods: PlayDown at the start and
		// PlayBoom later.
		push.clip.AddEvent (new AnimationEvent { time = 0, functionName = "PlayDown" });
		push.clip.AddEvent (new AnimationEvent { time = 0.3f, functionName = "PlayBoom" });
		PlaySoundEffects effects = detonator.AddComponent<PlaySoundEffects> ();
		effects.boom = Clip ("boom");
		effects.descend = Clip ("descend");
		Sprite ("fusebox_0", detonator.transform, 0, 0.5f, 0.5f, 0.5f).AddComponent<Animation> ();
		BlowBomb blow = detonator.AddComponent<BlowBomb> ();
		blow.boomEffect = new GameObject ("boom", g => g.AddComponent<SpriteRenderer> ().size = new Vector2 (2, 2));
		blow.bombholder = throwing.transform;

		new GameObject ("BoneControls").AddComponent<BoneControls> ();
	}

	private static void BuildBones (GameObject p_holder, int p_count) {
		p_holder.AddComponent<Animation> ();
		for (int i = 0; i < p_count; i++) {
			// Five places cover the largest count, 5 at difficulty 3.
			GameObject bone = Sprite ("bone" + i, p_holder.transform, s_bonePlaces[i].x, s_bonePlaces[i].y, 1.2f, 0.5f);
			bone.layer = LayerMask.NameToLayer ("bones");
			Collider (bone, 1.2f, 0.5f);
			bone.AddComponent<Rigidbody2D> ().isKinematic = true;
			bone.AddComponent<BoneStats> ();
		}
	}

	private static void BuildLoading (GameObject p_loading) {
		p_loading.AddComponent<SpriteRenderer> ().size = new Vector2 (16, 10);
		p_loading.AddComponent<LoadingScreen> ();
		AnimationClip exit = new AnimationClip ();
		exit.AddEvent (new AnimationEvent { time = 0.5f, functionName = "Exit" });
		// The Animator's canExit clip fires Exit 0.5 s in.
		p_loading.AddComponent<Animator> ().clips["canExit"] = exit;
	}

	private static void BuildResults (GameObject p_results) {
		ResultsManager results = p_results.AddComponent<ResultsManager> ();
		results.gold = Make ("gold", p_results.transform, 0, 0);
		results.silver = Make ("silver", p_results.transform, 0, 0);
		for (int star = 0; star < 3; star++) {
			// In both groups the stars are named 0, 1 and 2, at x -2, 0 and 2; the gold stars
			// start inactive and the silver ones visible.
			Sprite (star.ToString (), results.gold.transform, (star - 1) * 2, 1, 1.5f, 1.5f).SetActive (false);
			Sprite (star.ToString (), results.silver.transform, (star - 1) * 2, 1, 1.5f, 1.5f);
		}
		// The gold group also starts inactive, so only silver shows at first.
		results.gold.SetActive (false);
		// Three buttons sit at y -2 and x -3, 0 and 3, each with the Click2 sound.
		AddButton ("menu", p_results.transform, -3, -2, results.Menu, false);
		AddButton ("restart", p_results.transform, 0, -2, results.Restart, false);
		AddButton ("next", p_results.transform, 3, -2, results.Next, false);
		p_results.AddComponent<RenderInFront> ();
	}
}
