/*
 * Spins a mission-clear portal. One second after the player enters it, the portal clears the
 * mission on the __Mission object and plays a clear sound, followed by one to three grade chimes.
 */
using UnityEngine;
using System.Collections;

public class MissionClearPortal : MonoBehaviour 
{
	public AudioClip _clearSound;
	public AudioClip _shookSound;
	public AudioClip _gradeSound;
	private Mission mission;
	
	void Start() 
	{
		mission = GameObject.Find("__Mission").GetComponent<Mission>();
	}
	
	void Update() 
	{
		if(Time.timeScale == 1)
		{
			gameObject.transform.Rotate(0f, 0f, 0.5f);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		// Every Player entry starts a clear, but only the first to end its wait runs MissionClear.
		if(col.transform.tag == "Player")
		{
			StartCoroutine(ChapterClear());
		}
	}

	IEnumerator ChapterClear()
	{
		yield return new WaitForSeconds(1f);
		if(mission.isMissionClear)
			yield break;
		if(MenuMgr.isEffectSound)
			audio.PlayOneShot(_clearSound);

		mission.MissionClear();

		// The grade is read after MissionClear runs. Grade 1 plays three chimes, grade 2 plays
		// two, grade 3 plays one, and any other value plays none.
		if(mission.missionGrade == 1)
			StartCoroutine(AgradeSound());
		if(mission.missionGrade == 2)
			StartCoroutine(BgradeSound());
		if(mission.missionGrade == 3)
			StartCoroutine(CgradeSound());
	}

	public IEnumerator AgradeSound()
	{
		// Chimes start 1.9 s after the clear and then come 0.4 s apart, so grade 1 sounds at 1.9,
		// 2.3 and 2.7 s.
		yield return new WaitForSeconds(1.9f);

		audio.PlayOneShot(_gradeSound);
		
		yield return new WaitForSeconds(0.4f);

		audio.PlayOneShot(_gradeSound);

		yield return new WaitForSeconds(0.4f);

		audio.PlayOneShot(_gradeSound);
	}

	public IEnumerator BgradeSound()
	{
		yield return new WaitForSeconds(1.9f);
		
		audio.PlayOneShot(_gradeSound);

		yield return new WaitForSeconds(0.4f);

		audio.PlayOneShot(_gradeSound);
	}

	public IEnumerator CgradeSound()
	{
		yield return new WaitForSeconds(1.9f);

		audio.PlayOneShot(_gradeSound);
	}
}
