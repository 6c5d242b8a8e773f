/*
 * Boss-wave minion that chases the object named "SKY3", damages its SkyState on a frame-counted
 * delay, and dies from player bullets or when the Mission reports a boss kill. Start caches scene
 * objects and animation layers. Update chooses between chasing and dying each frame.
 * OnCollisionEnter subtracts the shared bullet damage and rolls an item drop. DeadEnemy can be
 * called many times, but only its first call lowers the RespawnMobMgr count and schedules
 * destruction.
 */
using UnityEngine;

public class BossMobs : MonoBehaviour {
	
	Mission mission;
	RespawnMobMgr respawnMobs;

	public float moveSpeed = 1.6f;
	public float rotationSpeed = 3;
	public int  enemyHp;
	public int enemyDamage;
	/// <summary>
	/// Counts DeadEnemy calls; only the first one acts, since Update keeps calling it every frame
	/// after death.
	/// </summary>
	public int deadNum  = 0;

	public GameObject target;

	public float currentDelay = 0;
	/// <summary>
	/// Counted in frames, not seconds: currentDelay drops by 1 per in-range frame, so 80 means one
	/// attack attempt every 80 frames near the target.
	/// </summary>
	public float maxDelay = 80f;

	public GameObject[] _dropItem;

	public bool isLive = true;
	
	public NavMeshAgent enemyNav;
	public CapsuleCollider enemyCollider;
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
		respawnMobs = GameObject.Find( "__BossWaveMobs" ).GetComponent<RespawnMobMgr>();

		enemyNav = GetComponent<NavMeshAgent>();
		enemyCollider = GetComponent<CapsuleCollider>();
		animation["idle"].layer = 1;
		animation["walk"].layer  =2;
		animation["walk"].speed = 2.0f;
		animation["attack"].layer  =3;
		animation["dead"].layer  = 5;
		animation["dead"].speed  = 0.5f;
	}
	// Update is called once per frame
	void Update () {

		// When the Mission's bossKill is exactly 1, each mob running this script marks itself dead
		// in that frame.
		if( mission.bossKill == 1 )
		{
			isLive  = false;
		}

		// Chasing runs only at normal time scale, so pausing freezes it; the dead branch runs at
		// any scale.
		if(isLive && Time.timeScale == 1)
		{
			TargetAttack();
		}
		else if( !isLive )
		{
			DeadEnemy();
			enemyNav.enabled = false;
			enemyCollider.enabled = false;
		}
	}

	public  void TargetAttack()
	{
		transform.rotation = Quaternion.Slerp ( transform.rotation, Quaternion.LookRotation( ( target.transform.position - transform.position ) ), Time.smoothDeltaTime * moveSpeed );
		float dis = Vector3.Distance( target.transform.position, transform.position );

		if( dis < 1.9 )
		{
			currentDelay -= 1;
			if( currentDelay <= 0 )
			{
				// Int Range excludes its upper bound, giving 0 or 1, so about half of the attempts
				// start the attack clip.
				int attackNum = UnityEngine.Random.Range( 0, 2 );
				if( attackNum == 0 )
				{
					 animation.CrossFade("attack");
				}
				currentDelay = maxDelay;
				SkyState skyState = GameObject.Find( "SKY3").GetComponent<SkyState>();

				// Damage lands only while the attack clip is playing; a roll of 1 with no attack
				// running just restarts the delay.
				if( animation.IsPlaying("attack") )
				{
					skyState.DamageCalulate( enemyDamage  );
					if( MenuMgr.isEffectSound )
					audio.PlayOneShot ( _attackSound );
				}
			}
		}
		else
		{
			 animation.CrossFade("walk");
			transform.position += ( target.transform.position - transform.position ).normalized * 2 * Time.deltaTime;
		}
	}
	
	void OnCollisionEnter( Collision collision)
	{
		if( collision.transform.tag == "playerBullet" && isLive  )
		{
			iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));

			if( MenuMgr.isEffectSound ){
			audio.PlayOneShot( _hurtSound);
			}
			enemyHp -=PlayerBulletScript. bulletDamage;
			if( enemyHp <= 0 )
			{
				isLive = false;
				DeadEnemy();
				// Drop table for ran in 0..99: 81-99 gives item 0, 61-80 item 1, 41-60 item 2, 0-9
				// item 3 placed higher, and 10-40 drops nothing.
				int ran = UnityEngine.Random.Range( 0,100 );
				if(ran > 80)
				{
					GameObject spawnItem = Instantiate( _dropItem[0] ) as GameObject;
					spawnItem.transform.position = new Vector3( transform.position.x, 0.5f, transform.position.z );

				}
				else if(ran > 60)
				{
					GameObject spawnItem = Instantiate( _dropItem[1] ) as GameObject;
					spawnItem.transform.position = new Vector3( transform.position.x, 0.5f, transform.position.z );

				}
				else if(ran > 40)
				{
					GameObject spawnItem = Instantiate( _dropItem[2] ) as GameObject;
					spawnItem.transform.position = new Vector3( transform.position.x, 0.5f, transform.position.z );

				}
				else if(ran < 10)
				{
					GameObject spawnItem = Instantiate( _dropItem[3] ) as GameObject;
					spawnItem.transform.position = new Vector3( transform.position.x, 0.9f, transform.position.z );

				}
			}
		}
	}

	public void DeadEnemy()
	{
		deadNum++;
		if( deadNum == 1 )
		{
			respawnMobs.currentRespawnNum--;

			if( MenuMgr.isEffectSound ){
			audio.PlayOneShot( _dieSound);
			}
			animation.Stop("walk");
			animation.Stop("attack");
			animation.Stop("idle");
			animation.CrossFade("dead");
			Destroy( gameObject, 3 );
		}
	}
}
