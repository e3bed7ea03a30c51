/*
 * Plays hover and click sounds and sets a shared hover flag so the difficulty pop-up ignores
 * releases over buttons.
 */
using UnityEngine;

public class ButtonSounds : MonoBehaviour {

	public void MouseEnter () {
		SfxManager.instance.PlayOn ();
		DifficultySelectManager.s_isOnButton = true;
	}

	public void MouseExit () {
		SfxManager.instance.PlayOff ();
		DifficultySelectManager.s_isOnButton = false;
	}

	public void Click () {
		SfxManager.instance.PlayBone2 ();
	}

	public void Click2 () {
		SfxManager.instance.PlayBone1 ();
	}
}
