/*
 * Runs the boss intro. When the player enters this portal, SKY3's agent is stopped. A second later
 * the intro object is shown, the play cameras, HUD and minimap are hidden, and mission time is
 * stopped. The skip button appears 3 s after that. SkipAnimation restores the views, and
 * MoveToBoss sets grey fog, moves SKY3 to the boss room start and turns this portal off.
 */
using UnityEngine;
using System.Collections;

public class PortalMgr : MonoBehaviour 
{
	public NavMeshAgent skyNav;
	public GameObject sky;
	/// <summary>
	/// Static, so other scripts can check whether the intro is showing. It is true from portal
	/// entry until SkipAnimation or MoveToBoss clears it.
	/// </summary>
	public static bool isBossAniPlay = false;
	private Mission mission;

	public Transform _bossRoomPos;
	public GameObject _bossAniObj;
	public GameObject _skyObjCamera;
	public GameObject _UICamera;
	public GameObject _hudObj;
	public GameObject _miniMapCamera;
	public GameObject _skipBtn;

	void Start() 
	{
		_skipBtn.SetActive(false);
		
		skyNav = GameObject.Find("SKY3").GetComponent<NavMeshAgent>();
		sky = GameObject.Find("SKY3");
		mission = GameObject.Find("__Mission").GetComponent<Mission>();
		
		_bossRoomPos = GameObject.Find("BossRoomStartPosition").transform;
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
			skyNav.enabled = false;
			StartCoroutine(BossAniPlayer());
		}
	}

	IEnumerator BossAniPlayer()
	{
		isBossAniPlay = true;
		yield return new WaitForSeconds(1f);

		_bossAniObj.SetActive(true);
		_skyObjCamera.SetActive(false);
		_UICamera.SetActive(false);
		_hudObj.SetActive(false);
		_miniMapCamera.SetActive(false);

		mission.isTimeStop = true;

		yield return new WaitForSeconds(3f);

		_skipBtn.SetActive(true);
	}

	public void SkipAnimation()
	{
		isBossAniPlay = false;
		_bossAniObj.SetActive(false);
		_skyObjCamera.SetActive(true);
		_UICamera.SetActive(true);
		_hudObj.SetActive(true);
		_miniMapCamera.SetActive(true);

		_skipBtn.SetActive(false);

		StartCoroutine(MoveToBoss());
	}

	IEnumerator MoveToBoss()
	{
		isBossAniPlay = false;
		RenderSettings.fog = true;
		RenderSettings.fogColor = Color.grey;
		RenderSettings.fogMode = FogMode.ExponentialSquared;
		RenderSettings.fogDensity = 0.11f;

		sky.transform.position = _bossRoomPos.position;
		
		yield return new WaitForSeconds(0.3f);
		
		// Deactivating this object ends its coroutines, so that step comes only after the agent is
		// enabled again.
		skyNav.enabled = true;

		this.gameObject.SetActive(false);
	}
}
