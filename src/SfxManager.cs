/*
 * A shared sound player kept across scene loads by DontDestroyOnLoad. Each Play method plays its
 * own clip once through source with PlayOneShot. Nothing plays when source is unset.
 */
using UnityEngine;

public class SfxManager : MonoBehaviour
{
	public static SfxManager instance;
	
	public AudioSource source;
	
	public AudioClip detonatorUp;
	public AudioClip win;
	public AudioClip bone1;
	public AudioClip bone2;
	public AudioClip bone3;
	public AudioClip bomb;
	public AudioClip on;
	public AudioClip off;
	public AudioClip star1;
	public AudioClip star2;
	public AudioClip star3;
	public AudioClip error;
	
	private void PlayClip(AudioClip p_ac)
	{
		if (source == null)
		{
			return;
		}
		source.PlayOneShot(p_ac);
	}
	
	public void PlayDetonator()
	{
		PlayClip(detonatorUp);
	}
	public void PlayWin()
	{
		PlayClip(win);
	}
	public void PlayBone1()
	{
		PlayClip(bone1);
	}
	public void PlayBone2()
	{
		PlayClip(bone2);
	}
	public void PlayBone3()
	{
		PlayClip(bone3);
	}
	public void PlayBomb()
	{
		PlayClip(bomb);
	}
	public void PlayOn()
	{
		PlayClip(on);
	}
	public void PlayOff()
	{
		PlayClip(off);
	}
	public void PlayStar1()
	{
		PlayClip(star1);
	}
	public void PlayStar2()
	{
		PlayClip(star2);
	}
	public void PlayStar3()
	{
		PlayClip(star3);
	}
	public void PlayError()
	{
		PlayClip(error);
	}
	
	// Use this for initialization
	void Start () {
		// instance is assigned in Start rather than Awake, so scripts that call it earlier in the
		// same frame see null or a previous instance.
		instance = this;
	}
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
