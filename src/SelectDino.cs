/*
 * A clickable level icon on the menu. Hovering wiggles it and plays a sound; clicking stores its
 * level and opens the difficulty selector at the icon's position. Every handler does nothing while
 * the difficulty panel is open or a load is running. Locked levels are ignored too: any level
 * except LEVEL_NAME_1 whose previous level has no saved stars, and level 6 while total stars are
 * below 15.
 */
using UnityEngine;

public class SelectDino : MonoBehaviour
{
	public string boneName;
	public int level;
	private bool wait;
	private bool isOver;
	private int prevStar;
	
	private void WaitEnd()
	{
		wait = false;
		if (isOver)
		{
			return;
		}
		
		SfxManager.instance.PlayOff();
		transform.eulerAngles = Vector3.zero;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Read once at start; for level 1 this reads "Level0Star".
		prevStar = PlayerPrefs.GetInt("Level" + (level - 1) + "Star", 0);
	}
	
	private void OnMouseEnter()
	{
		if (DifficultySelectManager.s_isOpen)
		{
			return;
		}		
		if (GameManager.s_isLoading)
		{
			return;
		}
		if (wait)
		{
			return;
		}
		if (prevStar == 0 && boneName != GameManager.LEVEL_NAME_1)
		{
			return;
		}
		if (level == 6 && DinoLevelManager.s_totalStars < 15)
		{
			return;
		}
		// wait blocks another wiggle for 0.3 s. WaitEnd then straightens the icon only if
		// OnMouseExit has cleared isOver in the meantime.
		wait = true;
		Invoke("WaitEnd", 0.3f);
		SfxManager.instance.PlayOn();
		transform.Rotate(new Vector3(0f, 0f, (Random.Range(0, 2) == 0 ? 10 : -10)));
	}
	
	private void OnMouseExit()
	{
		if (DifficultySelectManager.s_isOpen)
		{
			transform.eulerAngles = Vector3.zero;
			return;
		}
		if (GameManager.s_isLoading)
		{
			return;
		}
		isOver = false;
		if (wait)
		{
			return;
		}
		if (prevStar == 0 && boneName != GameManager.LEVEL_NAME_1)
		{
			return;
		}
		if (level == 6 && DinoLevelManager.s_totalStars < 15)
		{
			return;
		}
		SfxManager.instance.PlayOff();
		transform.eulerAngles = Vector3.zero;
	}
	
	private void OnMouseOver()
	{
		isOver = true;
	}
	
	private void OnMouseUp()
	{
		if (DifficultySelectManager.s_isOpen)
		{
			return;
		}
		if (GameManager.s_isLoading)
		{
			return;
		}
		if (prevStar == 0 && boneName != GameManager.LEVEL_NAME_1)
		{
			return;
		}
		if (level == 6 && DinoLevelManager.s_totalStars < 15)
		{
			return;
		}
		GameManager.s_level = level;
		SfxManager.instance.PlayBone2();
		GameObject.FindWithTag("difficultySelect").GetComponent<DifficultySelectManager>().OpenDifficultySelect(boneName, transform.position);
		transform.Rotate(new Vector3(0f, 0f, (Random.Range(0, 2) == 0 ? 10 : -10)));
	}
}
