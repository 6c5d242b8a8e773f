/*
 * Switches the SkyCamera music to the boss clip on the Player's first trigger entry.
 */
using UnityEngine;

public class BossTrigger : MonoBehaviour {

	public int triggerEnter = 0;
	public GameObject sky;

	AudioSource bgAudioSource;
	public AudioClip _bossSound;
	// Use this for initialization
	void Start () {
	
		bgAudioSource = GameObject.Find( "SkyCamera").GetComponent<AudioSource>();
		sky = GameObject.Find( "SKY3");

	}
	
	void OnTriggerEnter( Collider col )
	{
		if( col.transform.tag == "Player" )
		{
			triggerEnter++;
			// If background sound is off on the first entry, later entries never switch the music.
			if( triggerEnter == 1  && MenuMgr.isBgSound )
			{
				bgAudioSource.clip = _bossSound;
				bgAudioSource.Play();
			}
		}
	}

	
}
