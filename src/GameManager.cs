/*
 * Holds the static game state that other scripts share: the six level names, the current level,
 * the bones resource path, the chosen difficulty, the loading flag and the game-ended flag. Start
 * resets the per-round values. Escape sends the player to the menu, but only while the game has
 * not ended. Back spawns the loading prefab aimed at "menu". UpBackButton slides the back button
 * away for about three seconds.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
	public const string LEVEL_NAME_1 = "diplodocus";
	public const string LEVEL_NAME_2 = "parasaurolophus";
	public const string LEVEL_NAME_3 = "stegosaurus";
	public const string LEVEL_NAME_4 = "tricerotopsbones";
	public const string LEVEL_NAME_5 = "trexbones";
	public const string LEVEL_NAME_6 = "pterodactyl";
	
	public static int s_totalPieces = 1000;
	public static int s_curPieces;
	public static int s_level;
	/// <summary>
	/// ResultsManager.Next rebuilds this as "difficulty" + selected star + "/" + level name, for
	/// example "difficulty2/stegosaurus".
	/// </summary>
	public static string s_loadBones = "difficulty3/tricerotopsbones";
	public static int s_selectedStar;
	public static bool s_isLoading;
	public static bool s_isGameEnded;
	
	public void Back()
	{
		GameObject loadObj = Instantiate(Resources.Load("prefabs/loading")) as GameObject;
		loadObj.GetComponent<LoadingScreen>().levelName = "menu";
	}
	
	private IEnumerator UpBack()
	{
		GameObject backButton = GameObject.FindWithTag("backButton");
		float timer = 3.0f;
		while (true)
		{
			yield return new WaitForFixedUpdate();
			// Each step lerps part of the way toward a point 10 units along the button's negative
			// up axis. With a deltaTime of 0.02 the factor reaches 1, so the step is the full 10
			// units.
			backButton.transform.position = Vector3.Lerp(backButton.transform.position, backButton.transform.position + backButton.transform.up * -10f, Time.deltaTime * 50f);
			
			timer -= Time.deltaTime;
			if (timer < 0f)
			{
				break;
			}
		}
	}
	
	public void UpBackButton()
	{
		StartCoroutine(UpBack());
	}
	
	// Use this for initialization
	void Start ()
	{
		// Reset at scene start so that each round counts pieces from zero, with the bomb
		// undetonated and the game not yet ended.
		s_curPieces = 0;
		BlowBomb.s_hasDetonated = false;
		s_isGameEnded = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (!s_isGameEnded)
			{
				Back();
			}
		}
	}
}
