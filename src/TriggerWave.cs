/*
 * Runs the boss-room encounter once the player enters this trigger: it removes the boss portal,
 * enables navigation on SKY3 and swaps the music, and on the first entry it pauses the mission
 * timer and runs CloseAndStart. That sequence starts WaveMonsters, which spawns an enemy group
 * every 7 seconds until the mission is cleared. It then resumes the timer and sets isDeadLineMove,
 * which Update acts on except on stage 1.
 */
using UnityEngine;
using System.Collections;

public class TriggerWave : MonoBehaviour {
	
	//Boss 전용 Room
	public GameObject 	_bossPortal;
	public GameObject 	_deadLine;
	public GameObject 	_messagePopup;
	
	//ShadowDemon Spawn, wave setting
	public GameObject _enemyGroup;
	
	public bool isDeadLineMove = false;
	
	public int triggerEnter;
	
	//SKY3 Controller..
	
	public GameObject sky;
	public GameObject skyCtrl;
	
	public GameObject _fireMove_l;
	public GameObject _fireMove_r;
	
	private float deadLinemoveSpeed = 1.0f;
	private NavMeshAgent skyNav;
	
	private Mission mission;
	
	// Music Controller....
	//OST.
	private AudioSource 	bgAudioSource;
	public AudioClip 	_bossRoomSound;
	
	void Start () {
		_bossPortal = GameObject.Find("PortalBossRoom");
		
		
		mission = GameObject.Find("__Mission").GetComponent<Mission>();
		
		bgAudioSource = GameObject.Find("SkyCamera").GetComponent<AudioSource>();
		
		sky = GameObject.Find("SKY3");
		skyCtrl = GameObject.Find("Ctrl_Main");
		skyNav = GameObject.Find("SKY3").GetComponent<NavMeshAgent>();
		
	}
	
	void Update () { 
		if( LevelSelectMgr.selectStage != 1)
		{
			DeadLineMove();
		}
	}
	
	void OnTriggerEnter (Collider col) {
		if(col.transform.tag == "Player")
		{
			Destroy(_bossPortal);

			skyNav.enabled = true;
			
			if( MenuMgr.isBgSound )
			{
				//ost.
				bgAudioSource.clip = _bossRoomSound;
				bgAudioSource.Play();
				
			}
			
			// Only the first entry pauses the mission timer and starts the sequence, which resumes
			// it, so only one wave loop runs. Later entries still restart the music.
			triggerEnter++;

			if(triggerEnter == 1)
			{
				mission.isTimeStop = true;
				StartCoroutine(CloseAndStart());
			}
		}
	}
	
	/// <summary>
	/// Timeline from the first entry: spawning starts at 0 s and the popup leaves at 8 s. From 11 s
	/// the fire objects spread 5 units each way, and at 14 s the timer resumes and the dead line
	/// starts moving.
	/// </summary>
	IEnumerator CloseAndStart()
	{
		StartCoroutine("WaveMonsters");
		TweenPosition.Begin(_messagePopup,0.5f, new Vector3(0,0,0));
		yield return new WaitForSeconds(8.0f);
		TweenPosition.Begin(_messagePopup,0.5f, new Vector3(0,800.0f,0));
		yield return new WaitForSeconds(3.0f);
		iTween.MoveBy(_fireMove_l,iTween.Hash("x",-5.0f, "time", 3.0f));
		iTween.MoveBy(_fireMove_r,iTween.Hash("x",5.0f, "time", 3.0f));
		yield return new WaitForSeconds(3.0f);
		mission.isTimeStop = false;
		isDeadLineMove = true;
	}
	
	/// <summary>
	/// Moves the dead line along its local z axis at 1 unit per second once isDeadLineMove is set.
	/// </summary>
	void DeadLineMove()
	{
		if(isDeadLineMove == true)
		{
			deadLinemoveSpeed = 1.0f;
			_deadLine.transform.Translate(new Vector3( 0,0,deadLinemoveSpeed*Time.deltaTime));
		}
		else
		{
			deadLinemoveSpeed = 0.0f;
			_deadLine.transform.Translate(new Vector3( 0,0,deadLinemoveSpeed*Time.deltaTime));
		}
	}

	
	/// <summary>
	/// Checks isMissionClear before each spawn, so groups appear at 0, 7 and 14 s, and so on, until
	/// the mission is cleared.
	/// </summary>
	IEnumerator WaveMonsters()
	{
		if(mission.isMissionClear)
		{
			StopCoroutine("WaveMonsters");
		}
		else
		{
			GameObject enemyGroup = Instantiate(_enemyGroup) as GameObject;
			GameObject parent = GameObject.Find("BossEnemys");
			enemyGroup.transform.parent = parent.transform;
			enemyGroup.transform.position = parent.transform.position;
			yield return new WaitForSeconds(7.0f);
			StartCoroutine(WaveMonsters());
		}
	}
}
