/*
 * The results screen. One second after start it turns silver stars gold, one at a time, according
 * to BoneControls.s_mistakes. Only a three-star result saves progress to PlayerPrefs. Menu,
 * Restart and Next each spawn the loading prefab; Next also advances GameManager.s_level and
 * rebuilds s_loadBones first.
 */
using UnityEngine;
using System.Collections;

public class ResultsManager : MonoBehaviour
{
	public GameObject gold;
	public GameObject silver;
	
	public void Menu()
	{
		GameObject loadObj = Instantiate(Resources.Load("prefabs/loading")) as GameObject;
		loadObj.GetComponent<LoadingScreen>().levelName = "menu";
	}
	
	public void Restart()
	{
		GameObject loadObj = Instantiate(Resources.Load("prefabs/loading")) as GameObject;
		loadObj.GetComponent<LoadingScreen>().levelName = "game";
	}
	
	public void Next()
	{
		GameManager.s_level ++;
		// Below 15 total stars the levels cycle through 1 to 5; at 15 or more, level 6 joins the
		// cycle. For example, with 10 stars, level 5 goes to 6 and then wraps to 1.
		if (DinoLevelManager.s_totalStars < 15)
		{
			if (GameManager.s_level > 5)
			{
				GameManager.s_level = 1;
			}
		} else
		{
			if (GameManager.s_level > 6)
			{
				GameManager.s_level = 1;
			}
		}
		int difficulty = GameManager.s_selectedStar;
		string levelName = string.Empty;
		
		switch (GameManager.s_level)
		{
			case 1:
				levelName = GameManager.LEVEL_NAME_1;
			break;
			case 2:
				levelName = GameManager.LEVEL_NAME_2;
			break;
			case 3:
				levelName = GameManager.LEVEL_NAME_3;
			break;
			case 4:
				levelName = GameManager.LEVEL_NAME_4;
			break;
			case 5:
				levelName = GameManager.LEVEL_NAME_5;
			break;
			case 6:
				levelName = GameManager.LEVEL_NAME_6;
			break;
		}
		
		GameManager.s_loadBones = "difficulty" + difficulty + "/" + levelName;
		GameObject loadObj = Instantiate(Resources.Load("prefabs/loading")) as GameObject;
		loadObj.GetComponent<LoadingScreen>().levelName = "game";
	}
	
	private IEnumerator EvaluateResults()
	{
		yield return new WaitForSeconds(1f);
		gold.SetActive(true);
		int stars = 0;
		// More than 3 mistakes gives one star, 2 or 3 mistakes give two, and 0 or 1 give three.
		// Each star hides silver child "0", "1" or "2" and shows the matching gold child, 0.6 s
		// apart.
		if (BoneControls.s_mistakes > 3)
		{
			SfxManager.instance.PlayStar1();
			silver.transform.FindChild("0").gameObject.SetActive(false);
			gold.transform.FindChild("0").gameObject.SetActive(true);
		} else
		if (BoneControls.s_mistakes > 1)
		{
			SfxManager.instance.PlayStar1();
			silver.transform.FindChild("0").gameObject.SetActive(false);
			gold.transform.FindChild("0").gameObject.SetActive(true);
			yield return new WaitForSeconds(0.6f);
			SfxManager.instance.PlayStar2();
			silver.transform.FindChild("1").gameObject.SetActive(false);
			gold.transform.FindChild("1").gameObject.SetActive(true);
		} else
		{
			SfxManager.instance.PlayStar1();
			silver.transform.FindChild("0").gameObject.SetActive(false);
			gold.transform.FindChild("0").gameObject.SetActive(true);
			yield return new WaitForSeconds(0.6f);
			SfxManager.instance.PlayStar2();
			silver.transform.FindChild("1").gameObject.SetActive(false);
			gold.transform.FindChild("1").gameObject.SetActive(true);
			yield return new WaitForSeconds(0.6f);
			SfxManager.instance.PlayStar3();
			silver.transform.FindChild("2").gameObject.SetActive(false);
			gold.transform.FindChild("2").gameObject.SetActive(true);
			// The stored value is the difficulty digit found in s_loadBones, checked as "1", then
			// "2", then "3", so "difficulty3/trexbones" gives 3. If no digit matches, stars stays
			// 0.
			if (GameManager.s_loadBones.Contains("1"))
			{
				stars = 1;
			} else if (GameManager.s_loadBones.Contains("2"))
			{
				stars = 2;
			} else if (GameManager.s_loadBones.Contains("3"))
			{
				stars = 3;
			}
			// Keeps the best result: the value is written only when it beats the stored one, which
			// defaults to 0.
			if (PlayerPrefs.GetInt("Level" + GameManager.s_level + "Star", 0) < stars)
			{
				PlayerPrefs.SetInt("Level" + GameManager.s_level + "Star", stars);
				PlayerPrefs.Save();
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		StartCoroutine(EvaluateResults());
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Escape goes to the menu here only after the game has ended; GameManager.Update handles
		// Escape before that point.
		if (Input.GetKeyUp(KeyCode.Escape) && GameManager.s_isGameEnded)
		{
			Menu();
		}
	}
}
