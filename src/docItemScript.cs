/*
 * The first time the player touches this spinning item, it shows a document popup and stops the
 * dead line, then clears the mission once the popup has faded away.
 */
using UnityEngine;
using System.Collections;

public class docItemScript : MonoBehaviour 
{
	public GameObject _docItem;
	private int readCount;
	
	private TriggerWave wave;
	private Mission mission;
	
	public AudioClip _clearSound;
	
	void Start() 
	{
		wave = GameObject.Find("Trigger_wave").GetComponent<TriggerWave>();
		mission = GameObject.Find("__Mission").GetComponent<Mission>();
		
		NGUITools.SetActive(_docItem, false);
	}

	void Update() 
	{
		if(Time.timeScale == 1)
		{
			this.gameObject.transform.Rotate(0, 1, 0);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.transform.tag == "Player")
		{
			readCount++;
			
			// readCount keeps later entries from reopening the popup or clearing the mission
			// again.
			if(readCount == 1)
			{
				wave.isDeadLineMove = false;
				NGUITools.SetActive(_docItem, true);
				TweenScale.Begin(_docItem, 0.4f, new Vector3(1f, 1f, 1f));
				StartCoroutine(OpenDocItem());
			}
		}
	}
	
	IEnumerator OpenDocItem()
	{
		// The popup fades in over 1 s, holds, fades out over 1 s and is hidden about 6 s after
		// entry. Only then is MissionClear called.
		TweenAlpha.Begin(_docItem, 1f, 1f);
		yield return new WaitForSeconds(5f);
		TweenAlpha.Begin(_docItem, 1f, 0f);
		yield return new WaitForSeconds(1f);
		NGUITools.SetActive(_docItem, false);

		mission.MissionClear();

		if(MenuMgr.isEffectSound)
			audio.PlayOneShot(_clearSound);

		yield return null;
	}
}
