/*
 * A zombie that turns toward SKY3, walks to it and attacks in melee on a frame countdown. On death
 * it counts a kill toward the mission and may drop one of four items. Update drives the chase and
 * the attack while the zombie is alive and the time scale is exactly 1. Once dead, it disables its
 * nav agent and collider on every frame while the 3-second death animation plays.
 */
using UnityEngine;

public class ZombieEnemy : MonoBehaviour {
	
	public float moveSpeed = 1.6f;
	public float rotationSpeed = 3.0f;

	public int enemyHp ;
	public int enemyDamage;
	
	public GameObject target;
	
	public float maxDelay = 80.0f;
	public float currentDelay;
	
	
	public bool isLive = true;
	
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
		animation["dead"].layer = 5;
		animation["dead"].speed = 0.5f;
		
	}
	
	void Update () {
	
		if(isLive == true && Time.timeScale == 1.0f)
		{
			TargetAttack();
		}
		else if(isLive == false)
		{
			enemyNav.enabled = false;
			enemyCollider.enabled = false;
		}
	}
	public void TargetAttack()
	{
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (target.transform.position - transform.position), Time.smoothDeltaTime * 5.0f);
		
		float distance = Vector3.Distance(target.transform.position,transform.position);
		
		// Within 1.9 units, currentDelay counts down by one per frame, so a maxDelay of 80 means
		// one attack roughly every 80 frames in range. If the field is left at 0, the first attack
		// fires on the first frame in range.
		if( distance < 1.9 )
		{
			currentDelay--;
			
			if(currentDelay <= 0.0f)
			{
				// Range(0,2) is 0 or 1, so the attack clip starts only half the time. Damage and
				// sound still need the attack clip to be playing when checked; otherwise this
				// countdown passes with no hit.
				int patternMaker = Random.Range(0, 2);
				
				if(patternMaker == 0){
					animation.CrossFade("attack");
				}
				currentDelay = maxDelay;
				SkyState damageMgr = GameObject.Find("SKY3").GetComponent<SkyState>();
				if(animation.IsPlaying("attack"))
				{
					damageMgr.DamageCalulate(enemyDamage);
					
					if( MenuMgr.isEffectSound)
						audio.PlayOneShot(_attackSound);
				}
			}
		}
		else
		{
			animation.CrossFade("walk");
			// Chases at a fixed 2 units per second toward the target.
			transform.position += ( target.transform.position - transform.position ).normalized * 2.0f *Time.deltaTime;			
		}
	}


	void OnCollisionEnter(Collision collision)
	{
		if(collision.transform.tag == "playerBullet" && isLive == true)
		{
			//피격효과 과장 붉음 수준으로 올림
			iTween.ColorTo(gameObject,iTween.Hash("r",20, "time",0.02f));
			iTween.ColorFrom(gameObject,iTween.Hash("r",20, "time",0.02f, "delay",0.02f));
			
			if( MenuMgr.isEffectSound)
				audio.PlayOneShot(_hurtSound);
			
			enemyHp -= PlayerBulletScript.bulletDamage;
			
			if(enemyHp <= 0)
			{
				isLive = false;
				DeadEnemy();
				GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy++;
				GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");
				
				// The roll gives 0 to 99. Values 81–99 (19%) drop item 0, 61–80 drop item 1, 41–60
				// drop item 2, and 0–9 drop item 3 at a greater height. Values 10–40 drop nothing,
				// so _dropItem needs four entries.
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
		if( MenuMgr.isEffectSound)
			audio.PlayOneShot(_dieSound);
		animation.Stop("walk");
		animation.Stop("attack");
		animation.Stop("idle");
		animation.CrossFade("dead");
		Destroy( this.gameObject, 3.0f);
	}
}
