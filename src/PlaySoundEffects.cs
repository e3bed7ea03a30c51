/*
 * Plays the boom or descend clip once through SfxManager's shared source, calling the source
 * directly without PlayClip's null check.
 */
using UnityEngine;

public class PlaySoundEffects : MonoBehaviour
{
	public AudioClip boom;
	public AudioClip descend;
	
	public void PlayBoom()
	{
		SfxManager.instance.source.PlayOneShot(boom);
	}
	public void PlayDown()
	{
		SfxManager.instance.source.PlayOneShot(descend);
	}
}
