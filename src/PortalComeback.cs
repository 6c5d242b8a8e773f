/*
 * When the player enters this spinning portal, it stops the dead line and activates the boss and
 * its sound trigger. A second later it turns fog off and moves SKY3 to the comeback point.
 */
using UnityEngine;
using System.Collections;

public class PortalComeback : MonoBehaviour 
{
	TriggerWave wave;
	public NavMeshAgent skyNav;
	public GameObject sky;

	public GameObject _bossSoundTrigger;
	public GameObject bossMob;

	public Transform _comebackPos;

	void Start() 
	{
		wave = GameObject.Find("Trigger_wave").GetComponent<TriggerWave>();
		skyNav = GameObject.Find("SKY3").GetComponent<NavMeshAgent>();
		sky = GameObject.Find("SKY3");
		// Start overwrites the inspector values with objects found by name, so SKY3, Trigger_wave
		// and ComebackPos_Parent with its child ComebackPos must exist.
		_comebackPos = GameObject.Find("ComebackPos_Parent").transform.FindChild("ComebackPos").transform;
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
		if(col.transform.tag == "Player")
		{
			wave.isDeadLineMove = false;
			bossMob.SetActive(true);
			_bossSoundTrigger.SetActive(true);
			// The agent stays disabled while SKY3's position is set directly, and it is enabled
			// again 0.3 s after the move.
			skyNav.enabled = false;
			StartCoroutine(ComebackPosition());
		}
	}

	IEnumerator ComebackPosition()
	{
		yield return new WaitForSeconds(1f);

		RenderSettings.fog = false;

		sky.transform.position = _comebackPos.position;

		yield return new WaitForSeconds(0.3f);

		skyNav.enabled = true;
	}
}
