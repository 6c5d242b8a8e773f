/*
 * Boss that patrols between two waypoints until the object named "SKY3" comes within 10 units,
 * then chases it and strikes its SkyState on a frame-counted delay. The first bullet hit activates
 * bossTimeMobs and sets isDamaged, which keeps it in pursuit from then on. At zero HP it counts a
 * kill on the Mission and rolls a drop. DeadEnemy then raises bossKill, the counter BossMobs
 * watches, hides bossTimeMobs and removes the boss after three seconds.
 */
using UnityEngine;

public class KingEnemy : MonoBehaviour {

	Mission mission;

	public GameObject bossTimeMobs;
	public GameObject wayPoint0;
	public GameObject wayPoint1;
	/// <summary>
	/// False while heading to wayPoint0, true while heading to wayPoint1; it flips when within 0.5
	/// units.
	/// </summary>
	bool isWayPoint;
	public GameObject target;

	public float moveSpeed = 0.5f;
	public float rotationSpeed = 2;

	public float currentDelay = 0;

	public int enemyHp = 500;

	public int enemyDamage = 40;

	bool isSearch = true;

	float deltaSpawnTime = 0;
	/// <summary>
	/// Counted in frames: in range, 150 means one attack attempt every 150 frames.
	/// </summary>
	public float maxDelay = 150f;
	float enemySpawnTime  = 3f;

	public bool isLive = true;

	NavMeshAgent enemyNav;
	CapsuleCollider enemyCollider;
	public AudioSource mobAudioSource;
	public AudioClip _attackSound;
	public AudioClip _hurtSound;
	public AudioClip _dieSound;
	// Use this for initialization
	void Start () 
	{
		mission = GameObject.Find( "__Mission").GetComponent<Mission>();

		target = GameObject.Find( "SKY3" );
		mobAudioSource = GetComponent<AudioSource>();
		enemyNav = GetComponent<NavMeshAgent>();
		enemyCollider = GetComponent<CapsuleCollider>();

		animation["idle"].layer = 1;
		animation["walk"].layer  =2;
		animation["walk"].speed = 1.0f;
		animation["attack"].layer  =3;
		animation["dead"].layer  = 4;
		animation["dead"].speed  = 0.5f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isLive && Time.timeScale == 1)
		{
			// isSearch chooses between patrolling and chasing.
			if( isSearch )
			{
				WayPointMove();

				Search();
			}
			else
			{
				Attack();
			}
		}
		else if(!isLive )
		{
			// Turning these off every frame after death stops the body from colliding or
			// path-following.
			enemyNav.enabled = false;
			enemyCollider.enabled = false;
		}
	}
	
	void WayPointMove()
	{
		if( !isWayPoint )
		{
			transform.rotation = Quaternion.Slerp ( transform.rotation, Quaternion.LookRotation( ( wayPoint0.transform.position - transform.position ) ), Time.smoothDeltaTime * rotationSpeed ); 
			transform.Translate( Vector3.forward * Time.smoothDeltaTime * moveSpeed );
			
			if( Vector3.Distance( transform.position, wayPoint0.transform.position) <= 0.5f)
			{
				isWayPoint  = true;
			}
			
		}
		else
		{
			transform.rotation = Quaternion.Slerp ( transform.rotation, Quaternion.LookRotation( ( wayPoint1.transform.position - transform.position ) ), Time.smoothDeltaTime * rotationSpeed ); 
			transform.Translate( Vector3.forward * Time.smoothDeltaTime * moveSpeed );
			if( Vector3.Distance( transform.position, wayPoint1.transform.position) <= 0.5f)
			{
				isWayPoint = false;
			}
			
		}
	}
	
	void Search()
	{
		animation.CrossFade( "walk" );
		float dis = Vector3.Distance( target.transform.position, transform.position );
		// Once damaged, Search never ends the patrol itself; a bullet hit clears isSearch instead.
		if(!isDamaged && dis <= 10.0f)
		{
			isSearch = false;
		}
		
	}
	
	void Attack()
	{
		transform.rotation = Quaternion.Slerp ( transform.rotation, Quaternion.LookRotation( ( target.transform.position - transform.position ) ), Time.smoothDeltaTime * 5 );
		float dis = Vector3.Distance( target.transform.position, transform.position );
		// It returns to patrol beyond 10 units only if never hit, so after the first hit the chase
		// never stops.
		if( dis > 10.0f && !isDamaged )
		{
			isSearch =  true;
		}
		else if( dis < 1.2 )
		{
			// Within 1.2 units, each frame counts one off the delay.
			currentDelay -= 1;
			
			if( currentDelay <= 0 )
			{
				animation.CrossFade( "attack" );
				currentDelay = maxDelay;
				SkyState skyState = GameObject.Find( "SKY3").GetComponent<SkyState>();
				
				
				// Damage lands only if an attack clip is playing after the CrossFade.
				if( animation.IsPlaying("attack") || animation.IsPlaying("attack2") )
				{
					skyState.DamageCalulate( enemyDamage  );
					if( MenuMgr.isEffectSound )
					audio.PlayOneShot ( _attackSound );
				}
			}
		}
		else
		{
			animation.CrossFade( "walk" );
			animation["walk"].speed = 1.0f;
			// Between 1.2 and 10 units it closes in at a fixed 2 units per second.
			transform.position += ( target.transform.position - transform.position ).normalized * 2 * Time.deltaTime;
		}
	}
	public bool isDamaged  = false;

	public GameObject[] _dropItem;
	void OnCollisionEnter( Collision collision)
	{
		if( collision.transform.tag == "playerBullet" && isLive  )
		{
			bossTimeMobs.SetActive( true );
			iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));
			// isDamaged is never cleared, so the inner block runs on every hit.
			isDamaged  = true;
			if(isDamaged)
			{
				if( MenuMgr.isEffectSound ){
					audio.PlayOneShot( _hurtSound);
				}
				isSearch = false;
				// Each hit nudges the boss toward the target by 3 times this frame's delta time
				// and turns it.
				transform.position += ( target.transform.position - transform.position ).normalized * 3 * Time.deltaTime;
				transform.rotation = Quaternion.Slerp ( transform.rotation, Quaternion.LookRotation( ( target.transform.position - transform.position ) ), Time.smoothDeltaTime * 5 );
			}
			
			enemyHp -= PlayerBulletScript.bulletDamage;
			if( enemyHp <= 0 )
			{
				isLive  = false;
				DeadEnemy();

				// Counts the kill and asks the Mission to show its kill message, calling it by
				// name through SendMessage.
				GameObject.Find( "__Mission").GetComponent<Mission>().currentEnemy++;
				GameObject.Find( "__Mission").GetComponent<Mission>().SendMessage( "TweenMissionKillMsg" );
				// ran 10-99 (90%) drops item 0 at height 0.5; 0-9 (10%) drops item 1 at height
				// 0.9.
				int ran = UnityEngine.Random.Range( 0,100 );
				if(ran >= 10)
				{
					GameObject spawnItem = Instantiate( _dropItem[0] ) as GameObject;
					spawnItem.transform.position = new Vector3( transform.position.x, 0.5f, transform.position.z );
				}
				else if(ran < 10)
				{
					GameObject spawnItem = Instantiate( _dropItem[1] ) as GameObject;
					spawnItem.transform.position = new Vector3( transform.position.x, 0.9f, transform.position.z );
				}

			}
		}
	}

	void DeadEnemy()
	{
		if( MenuMgr.isEffectSound ){
			audio.PlayOneShot( _dieSound);
		}
		// BossMobs checks for bossKill == 1, so this first increment kills every running boss mob.
		mission.bossKill++;
		bossTimeMobs.SetActive( false );
		animation.Stop("walk");
		animation.Stop("attack");
		animation.Stop("idle");
		animation.CrossFade("dead");
		Destroy( gameObject, 3 );
	}
}
