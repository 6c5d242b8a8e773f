/*
 * Keeps one background-music player alive across scenes. The static count lets only the first
 * instance to reach Start play the clip, and later copies deactivate themselves. OnDestroy resets
 * the count so a fresh instance can play again.
 */
using UnityEngine;

public class MainSound : MonoBehaviour 
{
	public GameObject _charaSoundObj;
	public AudioSource mainAudioSource;
	public AudioClip _mainBGsound;
	private static int num = 0;

	void Awake()
	{
		DontDestroyOnLoad(this);
	}
	
	void Start() 
	{
		num++;
		mainAudioSource = GetComponent<AudioSource>();

		if(num == 1)
		{
			mainAudioSource.clip = _mainBGsound;
			mainAudioSource.Play();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Runs every frame, so toggling MenuMgr.isBgSound in the menu mutes or resumes this source
	/// straight away.
	/// </summary>
	void Update() 
	{
		if(MenuMgr.isBgSound)
		{
			mainAudioSource.clip = _mainBGsound;
			mainAudioSource.enabled = true;
		}
		else
		{
			mainAudioSource.clip = _mainBGsound;
			mainAudioSource.enabled = false;
		}
	}

	void OnDestroy()
	{
		num = 0;
	}
}
