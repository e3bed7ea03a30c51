/*
 * Sets up the level-select map from saved stars. Each of six entries reads its "LevelNStar" value
 * from PlayerPrefs, adds it to s_totalStars, lights that many star sprites and is unlocked when
 * the previous level has a star; the sixth appears only at 15 total stars. A rays marker is placed
 * on the entry with the fewest stars.
 */
using UnityEngine;

public class DinoLevelManager : MonoBehaviour {
	public static int s_totalStars = 0;

	public GameObject rays;

	/// <summary>
	/// Strict &lt; keeps the earliest level on ties; stars 3,1,1,0,0 give minidinos_3 (level 4).
	/// </summary>
	string GetNameOfSmallestStar () {
		int smallest = 9999;
		string strSmallest = null;

		if (PlayerPrefs.GetInt ("Level1Star", 0) < smallest) {
			strSmallest = "minidinos_0";
			smallest = PlayerPrefs.GetInt ("Level1Star", 0);
		}
		if (PlayerPrefs.GetInt ("Level2Star", 0) < smallest) {
			strSmallest = "minidinos_5";
			smallest = PlayerPrefs.GetInt ("Level2Star", 0);
		}
		if (PlayerPrefs.GetInt ("Level3Star", 0) < smallest) {
			strSmallest = "minidinos_4";
			smallest = PlayerPrefs.GetInt ("Level3Star", 0);
		}
		if (PlayerPrefs.GetInt ("Level4Star", 0) < smallest) {
			strSmallest = "minidinos_3";
			smallest = PlayerPrefs.GetInt ("Level4Star", 0);
		}
		if (PlayerPrefs.GetInt ("Level5Star", 0) < smallest) {
			strSmallest = "minidinos_2";
			smallest = PlayerPrefs.GetInt ("Level5Star", 0);
		}

		// At 15 total stars, the marker points at level six.
		if (s_totalStars >= 15) {
			strSmallest = "minidinos_1";
		}


		return strSmallest;
	}

	void SetUpDino (int p_level, string p_dinoName) {
		// Here s_totalStars holds only the stars from levels one to five, since level six is set
		// up last.
		if (p_level == 6) {
			if (s_totalStars < 15) {
				return;
			} else {
				transform.FindChild (p_dinoName).gameObject.SetActive (true);
				transform.FindChild (p_dinoName).FindChild ("starholder").gameObject.SetActive (true);
				transform.FindChild (p_dinoName).FindChild ("price").gameObject.SetActive (false);

			}
		}


		int curStar = PlayerPrefs.GetInt ("Level" + p_level + "Star", 0);
		s_totalStars += curStar;
		int prevStar = PlayerPrefs.GetInt ("Level" + (p_level-1) + "Star", 0);

		for (int i = 0; i < curStar; i++) {
			transform.FindChild (p_dinoName).GetChild (0).FindChild ("gold").FindChild ("stars_" + (6+i)).GetComponent<SpriteRenderer>().enabled = true;
		}

		string smallestName = GetNameOfSmallestStar ();
		rays.transform.position = transform.FindChild (smallestName).position;
		if (p_level != 1) {
			// A level whose predecessor has no stars hides its first child; otherwise its sprite
			// turns white.
			if (prevStar == 0) {
				transform.FindChild (p_dinoName).GetChild (0).gameObject.SetActive (false);
			} else {
				if (p_level == 6) {
					if (s_totalStars >= 15) {
						transform.FindChild (p_dinoName).GetComponent<SpriteRenderer>().color = Color.white;
					}
				} else {
					transform.FindChild (p_dinoName).GetComponent<SpriteRenderer>().color = Color.white;
				}
			}
		}

		rays.transform.position = new Vector3 (rays.transform.position.x, rays.transform.position.y, -0.1f);

		if (p_level == 6) {
			// Three stars on level six remove the marker.
			if (curStar > 2) {
				Destroy (rays);
			}
		}
	}

	void SetUpDinoLevels () {
		// Replaces the prefab reference with its clone, so later moves and the Destroy act on the
		// clone.
		rays = (GameObject)Instantiate (rays);
		SetUpDino (1, "minidinos_0");
		SetUpDino (2, "minidinos_5");
		SetUpDino (3, "minidinos_4");
		SetUpDino (4, "minidinos_3");
		SetUpDino (5, "minidinos_2");
		SetUpDino (6, "minidinos_1");
	}
	
	// Use this for initialization
	void Start () {
		s_totalStars = 0;
		SetUpDinoLevels ();
	}
}
