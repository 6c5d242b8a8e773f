/*
 * Drives an enemy that patrols between two waypoints, then chases and strikes the object named
 * "SKY3", and dies from bullet hits. Update picks a mode from isSearch: while it is true the enemy
 * patrols and checks its distance to the target, and while it is false Attack runs. Attack closes
 * in, strikes on a frame countdown, or returns to patrol. A bullet hit forces chase mode, and at
 * zero hp it plays the death clip, credits the Mission object and may spawn a drop.
 */
using UnityEngine;

public class squidEnemy : MonoBehaviour 
{
	public float moveSpeed = 2.0f;
	public float rotationSpeed = 3.0f;
	public int enemyHp = 100;
	public GameObject wayPoint0;
	public GameObject wayPoint1;
	public int enemyDamage;
	private bool isSearch = true;
	private bool isWayPoint;
	public GameObject target;
	/// <summary>
	/// The delay is counted in frames, not seconds, because currentDelay drops by one on each
	/// Attack frame spent in range.
	/// </summary>
	public float maxDelay = 70f;
	public float currentDelay;
	private float enemySpawnTime = 3f;
	private float deltaSpawnTime;
	public bool isLive = true;
	public bool isDamaged;
	public GameObject[] _dropItem;
	private NavMeshAgent enemyNav;
	private CapsuleCollider enemyCollider;
	public Animation squidAni;
	public AudioSource mobAudioSource;
	public AudioClip _attackSound;
	public AudioClip _hurtSound;
	public AudioClip _dieSound;  

	void Start () 
	{
		target = GameObject.Find("SKY3");
		mobAudioSource = GetComponent<AudioSource>();
		enemyNav = GetComponent<NavMeshAgent> ();
		enemyCollider = GetComponent<CapsuleCollider> ();
		// In legacy Animation higher layers win, so the dead clip on layer 5 overrides both
		// attacks, and they override walk and idle.
		squidAni ["idle"].layer = 1;
		squidAni ["walk"].layer = 2;
		squidAni ["walk"].speed = 1.0f;
		squidAni ["attack"].layer = 3;
		squidAni ["attack2"].layer = 4;
		squidAni ["dead"].layer = 5;
		squidAni ["dead"].speed = 0.5f;
	}
	
	void Update ()
	{
		// Any timeScale other than exactly 1, such as 0 during a pause, freezes the enemy's
		// behaviour.
		if(isLive == true && Time.timeScale == 1)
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
			// With the agent and collider off, the dead enemy stops moving and takes no more hits
			// while its destroy timer runs.
			enemyNav.enabled = false;
			enemyCollider.enabled = false;
		}
	}
	
	void WayPointMove()
	{
		// isWayPoint flips each time the enemy comes within 0.5 units of a waypoint, so it travels
		// back and forth. It steers by turning toward the waypoint and moving along its own
		// forward axis.
		if(isWayPoint == false)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(wayPoint0.transform.position - transform.position), Time.smoothDeltaTime * rotationSpeed);
			transform.Translate(Vector3.forward * Time.smoothDeltaTime * moveSpeed);
			if(Vector3.Distance(transform.position, wayPoint0.transform.position) <= 0.5f)
			{
				isWayPoint = true;
			}
		}
		else
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(wayPoint1.transform.position - transform.position), Time.smoothDeltaTime * rotationSpeed);
			transform.Translate(Vector3.forward * Time.smoothDeltaTime * moveSpeed);
			if(Vector3.Distance(transform.position, wayPoint1.transform.position) <= 0.5f)
			{
				isWayPoint = false;
			}
		}
	}
	
	void Search()
	{
		squidAni.CrossFade("walk");
		float tempDis = Vector3.Distance(target.transform.position, transform.position);
		// An undamaged enemy starts attacking once the target is within 10 units; a hit switches
		// it into attack mode in OnCollisionEnter instead.
		if(isDamaged == false && tempDis <= 10)
		{
			isSearch = false;
		}
	}
	
	void Attack()
	{
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * 5);
        float tempDis = Vector3.Distance(target.transform.position, transform.position);

        // Only an undamaged enemy goes back to patrol beyond 10 units. This class never clears
        // isDamaged, so once hit the enemy keeps chasing at any distance.
        if (tempDis > 10 && isDamaged == false)
        {
            isSearch = true;
        }
        else if (tempDis < 1.9)
        {
            // Within 1.9 units the enemy stands and counts down. Farther away it runs the walk
            // clip at double speed and moves straight toward the target at 3 units per second.
            currentDelay--;
            if (currentDelay <= 0)
            {
                // The integer overload excludes the upper bound, so this yields 0 or 1 and picks
                // each attack clip about half the time.
                int _attackNum = Random.Range(0, 2);
                if (_attackNum == 0)
                {
                    squidAni.CrossFade("attack");
                }
                else
                {
                    squidAni.CrossFade("attack2");
                }
                currentDelay = maxDelay;
                // Damage is applied when the attack clip starts, not when the strike lands.
                GameObject.Find("SKY3").GetComponent<SkyState>().DamageCalulate(enemyDamage);

                if (MenuMgr.isEffectSound == true)
                {
                    audio.PlayOneShot(_attackSound);
                }
            }
        }
        else
        {
            squidAni.CrossFade("walk");
            squidAni["walk"].speed = 2;
            this.transform.position += (target.transform.position - transform.position).normalized * 3 * Time.deltaTime;
        }
	}
	
	
	void OnCollisionEnter(Collision collision)
	{
        if (collision.transform.tag == "playerBullet" && isLive == true)
        {
            iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.02));
			iTween.ColorFrom(gameObject,iTween.Hash("r",20,"time",.02,"delay",.02));
            isDamaged = true;
            if (isDamaged == true)
            {
                if (MenuMgr.isEffectSound == true)
                {
                    audio.PlayOneShot(_hurtSound);
                }

                isSearch = false;
                this.transform.position += (target.transform.position - transform.position).normalized * 3 * Time.deltaTime;
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * 5);

            }

            // With 100 hp and a bulletDamage of 25, the enemy dies on the fourth hit.
            enemyHp -= PlayerBulletScript.bulletDamage;
            if (enemyHp <= 0)
            {
                isLive = false;
                DeadEnemy();

                GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy++;
                GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");

                // randomNum runs from 0 to 99: 81–99 drops item 0, 61–80 drops item 1, 41–60 drops
                // item 2, and 0–9 drops item 3, while 10–40 drops nothing.
                int randomNum = Random.Range(0, 100);
                if (randomNum > 80)
                {
                    GameObject _instItem0 = Instantiate(_dropItem[0]) as GameObject;
                    _instItem0.transform.position = new Vector3(this.transform.position.x, 0.5f, this.transform.position.z);
                }
                else if (randomNum > 60)
                {
                    GameObject _instItem1 = Instantiate(_dropItem[1]) as GameObject;
                    _instItem1.transform.position = new Vector3(this.transform.position.x, 0.5f, this.transform.position.z);
                }
                else if (randomNum > 40)
                {
                    GameObject _instItem2 = Instantiate(_dropItem[2]) as GameObject;
                    _instItem2.transform.position = new Vector3(this.transform.position.x, 0.5f, this.transform.position.z);
                }
                else if (randomNum < 10)
                {
                    GameObject _instItem3 = Instantiate(_dropItem[3]) as GameObject;
                    _instItem3.transform.position = new Vector3(this.transform.position.x, 0.9f, this.transform.position.z);
                }
            }
        }
    }

    void DeadEnemy()
    {
        if (MenuMgr.isEffectSound == true)
        {
            audio.PlayOneShot(_dieSound);
        }
        squidAni.Stop("walk");
        squidAni.Stop("attack");
        squidAni.Stop("attack2");
        squidAni.Stop("idle");
        squidAni.CrossFade("dead");
        // The object remains for 3 seconds, showing the half-speed death clip, before it is
        // removed.
        Object.Destroy(this.gameObject, 3);
		
    }
}
