/*
 * Runs the difficulty pop-up for a chosen bone set and starts the game at the picked level.
 * OpenDifficultySelect moves the pop-up to the caller's x, stores the bone name and plays the open
 * animation; once the pop-up is open, Update closes it on a mouse or Escape release that is not
 * over a button, using the hover flag set by ButtonSounds. Each Load method writes the star level
 * and bone path into GameManager and spawns a loading screen for the game scene.
 */
using UnityEngine;
using System.Collections;

public class DifficultySelectManager : MonoBehaviour {
	/// <summary>
	/// Raised only when the open animation finishes, so clicks during the animation are ignored.
	/// </summary>
	public static bool s_isOpen;
	public static bool s_isOnButton = false;

	private bool isClosing = false;
	private Transform bg;
	private Transform easy;
	private Transform medium;
	private Transform hard;

	/// <summary>
	/// Bone set name from OpenDifficultySelect, combined with a difficulty folder in the Load
	/// methods.
	/// </summary>
	private string boneName = string.Empty;

	// Use this for initialization
	void Start () {
		// Statics outlive scene loads, and a difficulty loads the game with the pop-up still open.
		s_isOpen = false;
		bg = transform.FindChild ("Canvas").FindChild ("bg");
		easy = transform.FindChild ("Canvas").FindChild ("easy");
		medium = transform.FindChild ("Canvas").FindChild ("medium");
		hard = transform.FindChild ("Canvas").FindChild ("hard");
	}

	public void OpenDifficultySelect ( string p_boneName, Vector3 p_goToPos ) {
		transform.position = new Vector3 (p_goToPos.x, transform.position.y, transform.position.z);
		boneName = p_boneName;

		StartCoroutine (OpenAnimation ());
	}

	IEnumerator CloseAnimation () {
		// Reverse of OpenAnimation: flatten the background and drop all three buttons to y -5.
		Vector3 scaleDest = new Vector3 (1.0f, 0.01f, 1.0f);
		Vector3 easyPosDest = new Vector3 (0, -5f, 0);
		Vector3 mediumPosDest = new Vector3 (0, -5f, 0);
		Vector3 hardPosDest = new Vector3 (0, -5f, 0);
		float speed = 15;
		// Easing runs for half a second and then snaps: at deltaTime 0.02 each step closes 30% of
		// the gap, leaving almost nothing after about 25 steps.
		float timer = 0.5f;
		while (true) {
			yield return new WaitForFixedUpdate();
			bg.localScale = Vector3.Lerp (bg.localScale, scaleDest, Time.deltaTime * speed);
			easy.transform.localPosition = Vector3.Lerp (easy.transform.localPosition, easyPosDest, Time.deltaTime * speed);
			medium.transform.localPosition = Vector3.Lerp (medium.transform.localPosition, mediumPosDest, Time.deltaTime * speed);
			hard.transform.localPosition = Vector3.Lerp (hard.transform.localPosition, hardPosDest, Time.deltaTime * speed);

			timer -= Time.deltaTime;
			if (timer < 0) {
				bg.localScale = scaleDest;
				easy.transform.localPosition = easyPosDest;
				medium.transform.localPosition = mediumPosDest;
				hard.transform.localPosition = hardPosDest;
				break;
			}
		}
		s_isOpen = false;
		// Cleared only at the end, so Update stays idle until the close finishes.
		isClosing = false;
	}

	IEnumerator OpenAnimation () {
		// Starts from the closed pose, so each open animates from the same place.
		bg.localScale = new Vector3 (1.0f, 0.01f, 1.0f);
		easy.transform.localPosition = new Vector3 (0, -5f, 0);
		medium.transform.localPosition = new Vector3 (0, -5f, 0);
		hard.transform.localPosition = new Vector3 (0, -5f, 0);
		Vector3 scaleDest = Vector3.one;
		Vector3 easyPosDest = new Vector3 (0, -2f, 0);
		Vector3 mediumPosDest = new Vector3 (0, 0f, 0);
		Vector3 hardPosDest = new Vector3 (0, 2f, 0);
		float speed = 15;
		float timer = 0.5f;
		while (true) {
			yield return new WaitForFixedUpdate();
			bg.localScale = Vector3.Lerp (bg.localScale, scaleDest, Time.deltaTime * speed);
			easy.transform.localPosition = Vector3.Lerp (easy.transform.localPosition, easyPosDest, Time.deltaTime * speed);
			medium.transform.localPosition = Vector3.Lerp (medium.transform.localPosition, mediumPosDest, Time.deltaTime * speed);
			hard.transform.localPosition = Vector3.Lerp (hard.transform.localPosition, hardPosDest, Time.deltaTime * speed);

			timer -= Time.deltaTime;
			if (timer < 0) {
				bg.localScale = scaleDest;
				easy.transform.localPosition = easyPosDest;
				medium.transform.localPosition = mediumPosDest;
				hard.transform.localPosition = hardPosDest;
				break;
			}
		}
		s_isOpen = true;
	}

	public void LoadEasy () {
		GameManager.s_selectedStar = 1;
		// Easy resolves to "difficulty1/" plus the bone name, which BlowBomb loads under
		// prefabs/dinosaurs.
		GameManager.s_loadBones = "difficulty1/" + boneName;
		GameObject loadObj = Instantiate (Resources.Load ("prefabs/loading")) as GameObject;
		loadObj.GetComponent<LoadingScreen>().levelName = "game";
	}

	public void LoadMedium () {
		GameManager.s_selectedStar = 2;
		GameManager.s_loadBones = "difficulty2/" + boneName;		
		GameObject loadObj = Instantiate (Resources.Load ("prefabs/loading")) as GameObject;
		loadObj.GetComponent<LoadingScreen>().levelName = "game";
	}

	public void LoadHard () {
		GameManager.s_selectedStar = 3;
		GameManager.s_loadBones = "difficulty3/" + boneName;		
		GameObject loadObj = Instantiate (Resources.Load ("prefabs/loading")) as GameObject;
		loadObj.GetComponent<LoadingScreen>().levelName = "game";
	}

	// Update is called once per frame
	void Update () {
		if (s_isOpen == false) {
			return;
		}
		if (isClosing == true) {
			return;
		}
		if ( Input.GetMouseButtonUp ( 0 ) && s_isOnButton == false) {
			isClosing = true;
			SfxManager.instance.PlayBone3 ();

			// Stops any running animation coroutine before the close starts.
			StopAllCoroutines ();
			StartCoroutine (CloseAnimation ());
		}
		
		// Escape closes the pop-up the same way as a click, under the same button check.
		if ( Input.GetKeyUp ( KeyCode.Escape ) && s_isOnButton == false) {
			isClosing = true;
			SfxManager.instance.PlayBone3 ();

			StopAllCoroutines ();
			StartCoroutine (CloseAnimation ());
		}
	}
}
