/*
 * An enemy with two modes switched by isSearch. While searching, it shuttles between wayPoint0 and
 * wayPoint1 and watches for SKY3; in attack mode, it turns to SKY3, chases it and strikes on a
 * frame countdown. Coming within 10 units or being hit by a bullet puts it into attack mode.
 * isDamaged is set on the first hit and this class never clears it, so a wounded enemy no longer
 * returns to patrol when SKY3 moves away. On death it counts a kill toward the mission and may
 * drop an item.
 */
using UnityEngine;

public class patrolEnemy : MonoBehaviour {
	public GameObject wayPoint0;
	public GameObject wayPoint1;
	
	public float moveSpeed = 2.0f;
	public float rotationSpeed = 3.0f;

	public int enemyHp = 40;
	public int enemyDamage;
	
	private bool isWayPoint;
	private bool isSearch = true;
	
	public GameObject target;
	
	public float maxDelay = 70.0f;
	public float currentDelay;
	
	private float deltaSpawnTime;
	
	private float enemySpawnTime= 3.0f;
	public bool isLive = true;
	
	public bool isDamaged = false;
	
	public GameObject[] _dropItem;
	
	private NavMeshAgent enemyNav;
	
	private CapsuleCollider enemyCollider;
	
	public 	AudioSource 		mobAudioSource;
	
	public  AudioClip       	_attackSound;
	public  AudioClip       	_hurtSound;
	public  AudioClip       	_dieSound;
	
	void Start () {
		target = GameObject.Find("SKY3");
		
		mobAudioSource = GetComponent<AudioSource>();
		enemyNav = GetComponent<NavMeshAgent>();
		enemyCollider = GetComponent<CapsuleCollider>();
		animation["idle"].layer = 1;
		animation["walk"].layer = 2;
		animation["walk"].speed = 1.0f;
		animation["attack"].layer = 3;
		animation["dead"].layer = 4;
		animation["dead"].speed = 0.5f;
	}
	
	void Update () {
	
		// Runs only at a time scale of exactly 1, so a pause halts both patrol and attacks; a dead
		// instance disables its nav agent and collider instead.
		if(isLive == true && Time.timeScale == 1.0f)
		{
			if(isSearch == true)
			{
				WayPointMove();
				Search();
			}
			else
			{
				Attack();
			}
		}
		else if(isLive == false)
		{
			enemyNav.enabled = false;
			enemyCollider.enabled = false;
		}
	}
	
	void WayPointMove()
	{
		// isWayPoint false means heading to wayPoint0, and true means heading to wayPoint1.
		// Arriving within 0.5 units flips it, so the enemy ping-pongs between the two at
		// moveSpeed.
		if(isWayPoint == false)
		{
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (wayPoint0.transform.position - transform.position), Time.smoothDeltaTime * rotationSpeed);
			transform.Translate( Vector3.forward * Time.smoothDeltaTime *moveSpeed );
			if( Vector3.Distance(transform.position,wayPoint0.transform.position) <= 0.5f )
			{
				isWayPoint = true;
			}
			
		}else{
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (wayPoint1.transform.position - transform.position), Time.smoothDeltaTime * rotationSpeed);
			transform.Translate( Vector3.forward * Time.smoothDeltaTime *moveSpeed);
			if( Vector3.Distance(transform.position,wayPoint1.transform.position) <= 0.5f )
			{
				isWayPoint = false;
			}
			
		}
	}
	
	void Search()
	{
		animation.CrossFade("walk");
		float distance = Vector3.Distance(target.transform.position,transform.position);
		// Switches to attack mode when SKY3 is within 10 units. The walk clip keeps whatever speed
		// was last set, which is 2 after any chase.
		if(isDamaged == false && distance <= 10.0f)
		{
			isSearch = false;
		}
	}
	
	void Attack()
	{
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (target.transform.position - transform.position), Time.smoothDeltaTime * 5.0f);
		
		float distance = Vector3.Distance(target.transform.position,transform.position);
		
		// Leaving the 10-unit radius returns to patrol only if the enemy was never damaged. Within
		// 1.2 units, the per-frame countdown from maxDelay (70 by default) gates each strike, and
		// damage applies only if an attack clip is playing when checked.
		if( distance > 10.0f && isDamaged == false)
		{
			isSearch = true;
		}
		else if( distance < 1.2 )
		{
			currentDelay--;
			
			if(currentDelay <= 0.0f)
			{
				animation.CrossFade("attack");
				currentDelay = maxDelay;
				SkyState damageMgr = GameObject.Find("SKY3").GetComponent<SkyState>();
				if(animation.IsPlaying("attack") || animation.IsPlaying("attack2"))
				{
					damageMgr.DamageCalulate(enemyDamage);
					
					if(MenuMgr.isEffectSound)
						audio.PlayOneShot(_attackSound);
				}
			}
		}
		else
		{
			animation.CrossFade("walk");
			animation["walk"].speed = 2.0f;
			// Chases at 3 units per second with the walk clip at double speed.
			transform.position += ( target.transform.position - transform.position ).normalized * 3.0f *Time.deltaTime;			
		}
	}


	void OnCollisionEnter(Collision collision)
	{
		if(collision.transform.tag == "playerBullet" && isLive == true)
		{
			//피격효과 과장 붉음 수준으로 올림
			iTween.ColorTo(gameObject,iTween.Hash("r",20, "time",0.02f));
			iTween.ColorFrom(gameObject,iTween.Hash("r",20, "time",0.02f, "delay",0.02f));
			isDamaged = true;
			
			if(isDamaged == true)
			{
				if(MenuMgr.isEffectSound)
					audio.PlayOneShot(_hurtSound);
				
				// A hit forces attack mode and nudges the enemy one frame's chase step toward SKY3
				// while turning it, even if it was patrolling.
				isSearch = false;
				transform.position += ( target.transform.position - transform.position ).normalized * 3.0f *Time.deltaTime;		
				transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (target.transform.position - transform.position), Time.smoothDeltaTime * 5.0f);
			}
			
			enemyHp -= PlayerBulletScript.bulletDamage;
			
			if(enemyHp <= 0)
			{
				isLive = false;
				DeadEnemy();
				
				GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy++;
				GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");

				// The roll gives 0 to 99. Values 81–99 drop item 0, 61–80 drop item 1, 41–60 drop
				// item 2, and 0–9 drop item 3 placed higher. Values 10–40 drop nothing, so
				// _dropItem needs four entries.
				int dropItemRatio = Random.Range(0, 100);
			
				if(dropItemRatio > 80)
				{
					GameObject DropItem = Instantiate(_dropItem[0]) as GameObject;
					DropItem.transform.position = new Vector3(transform.position.x, 
								  							  0.5f , 
								  							  transform.position.z);
				}
				else if(dropItemRatio > 60)
				{
					GameObject DropItem = Instantiate(_dropItem[1]) as GameObject;
					DropItem.transform.position = new Vector3(transform.position.x, 
								  							  0.5f , 
								  							  transform.position.z);
				}
				else if(dropItemRatio > 40)
				{
					GameObject DropItem = Instantiate(_dropItem[2]) as GameObject;
					DropItem.transform.position = new Vector3(transform.position.x, 
								  							  0.5f , 
								  							  transform.position.z);
				}
				else if(dropItemRatio < 10)
				{
					GameObject DropItem = Instantiate(_dropItem[3]) as GameObject;
					DropItem.transform.position = new Vector3(transform.position.x, 
								  							  0.9f , 
								  							  transform.position.z);
				}
			}
		}
	}
	
	void DeadEnemy()
	{
		if(MenuMgr.isEffectSound)
			audio.PlayOneShot(_dieSound);
		animation.Stop("walk");
		animation.Stop("attack");
		animation.Stop("idle");
		animation.CrossFade("dead");
		Destroy( this.gameObject, 3.0f);
	}
}
