/*
 * Drives a boss that patrols between two waypoints and switches to chasing and striking the player
 * object SKY3 once the player is within 10 units or a bullet hits it. Its hit handler shows the
 * bossTimeMobs group, forces attack mode and subtracts bullet damage; at 0 HP it runs DeadEnemy,
 * updates the Mission counters and drops an item. DeadEnemy raises Mission.bossKill, which the
 * SquidBossMobs minions poll, and deactivates the object named PsySphere.
 */
using UnityEngine;

public class PsyEnemy : MonoBehaviour {
    Mission mission;
    GameObject psySphereDmg;
    public GameObject bossTimeMobs;
    public GameObject wayPoint0;
    public GameObject wayPoint1;
    public float moveSpeed = 0.5f;
    public float rotationSpeed = 2f;
    public int enemyHp = 40;
    public int enemyDamage;

    /// <summary>
    /// False while heading to wayPoint0 and true while heading to wayPoint1.
    /// </summary>
    bool isWayPoint = false;
    bool isSearch = true;
    public GameObject target;
    /// <summary>
    /// Frame-counted strike cooldown: with 70, the boss strikes once every 70 frames spent within
    /// 1.2 units of the player.
    /// </summary>
    public float maxDelay = 70f;
    public float currentDelay;
    float enemySpawnTime = 3f;
    float deltaSpawnTime;
    public bool isLive = true;
    /// <summary>
    /// Set on the first hit and not cleared in this class, so afterward the boss keeps chasing
    /// regardless of distance.
    /// </summary>
    public bool isDamaged = false;

    // 아이템 드랍
    public GameObject[] _dropItem;

    NavMeshAgent enemyNav;
    CapsuleCollider enemyCollider;

    Animation psyAnimation;

    public AudioSource mobAudioSource;
    public AudioClip _attackSound;
    public AudioClip _hurtSound;
    public AudioClip _dieSound;

    void Start() {
        mission = GameObject.Find("__Mission").GetComponent<Mission>();
        target = GameObject.Find("SKY3");
        mobAudioSource = GetComponent<AudioSource>();

        // 애니메이션 설정
        psyAnimation = GameObject.Find("psy3").GetComponent<Animation>();
        // Looked up by name so DeadEnemy can switch it off. GameObject.Find skips inactive
        // objects, so this object has to be active when Start runs.
        psySphereDmg = GameObject.Find("PsySphere");
        enemyNav = GetComponent<NavMeshAgent>();
        enemyCollider = GetComponent<CapsuleCollider>();
        // dead sits on a higher layer than dance, so it takes precedence; it also plays at half
        // speed.
        psyAnimation["dance"].layer = 2;
        psyAnimation["dance"].speed = 1f;
        psyAnimation["dead"].layer = 5;
        psyAnimation["dead"].speed = 0.5f;
    }

    /// <summary>
    /// Patrols and searches until the player is near or it is shot, then attacks; after death only
    /// the cleanup runs.
    /// </summary>
    void Update() {
        if (isLive && Time.timeScale == 1) {
            if (isSearch) {
                WayPointMove();
                Search();
            }
            else {
                Attack();
            }
        }
        else if(!isLive) {
            enemyNav.enabled = false;
            enemyCollider.enabled = false;
        }
    }

    void WayPointMove() {
        if (!isWayPoint) {
            // Each frame the boss turns part of the way toward the current waypoint (about 0.033
            // at 60 fps with rotationSpeed 2) and steps 0.5 units per second along its facing, so
            // the route curves.
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(wayPoint0.transform.position - this.transform.position), Time.smoothDeltaTime * rotationSpeed);
            transform.Translate(Vector3.forward * Time.smoothDeltaTime * moveSpeed);

            if (Vector3.Distance(this.transform.position, wayPoint0.transform.position) <= 0.5f) {
                isWayPoint = true;
            }
        }
        else {
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, 
                Quaternion.LookRotation(wayPoint1.transform.position - this.transform.position), Time.smoothDeltaTime * rotationSpeed);
            transform.Translate(Vector3.forward * Time.smoothDeltaTime * moveSpeed);

            if (Vector3.Distance(this.transform.position, wayPoint1.transform.position) <= 0.5f) {
                isWayPoint = false;
            }
        }
    }

    void Search() {
        // dance1 is replayed in every patrol frame, and Attack uses the same clip for strikes.
        psyAnimation.CrossFade("dance1");
        float distance = Vector3.Distance(target.transform.position, this.transform.position);

        // Within 10 units of the player, an unhit boss leaves patrol; a hit does the same through
        // OnCollisionEnter.
        if (!isDamaged && distance <= 10f) {
            isSearch = false;
        }
    }

    void Attack() {
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation,
            Quaternion.LookRotation(target.transform.position - this.transform.position), Time.smoothDeltaTime * 5f);

        float distance = Vector3.Distance(target.transform.position, this.transform.position);

        // Beyond 10 units an unhit boss returns to patrol, and under 1.2 units it counts down to a
        // strike. In between, it walks straight at the player at 2 units per second.
        if (distance > 10f && !isDamaged) {
            isSearch = true;
        }
        else if (distance < 1.2f) {
            currentDelay -= 1;

            if (currentDelay <= 0f) {
                psyAnimation.CrossFade("dance1");
                currentDelay = maxDelay;
                SkyState player = GameObject.Find("SKY3").GetComponent<SkyState>();
                // Damage is dealt only if one of the three dance clips reports playing right after
                // the cross-fade.
                if (psyAnimation.IsPlaying("dance1") || psyAnimation.IsPlaying("dance2") || psyAnimation.IsPlaying("dance3")) {
                    player.DamageCalulate(enemyDamage);
                    if (MenuMgr.isEffectSound) {
                        GetComponent<AudioSource>().PlayOneShot(_attackSound);
                    }
                }
            }
        }
        else {
            psyAnimation.CrossFade("walk");
            psyAnimation["walk"].speed = 2f;
            this.transform.position += (target.transform.position - this.transform.position).normalized * 2f * Time.deltaTime;
        }
    }


    void OnCollisionEnter(Collision collision) {
        if (collision.transform.tag == "playerBullet" && isLive) {
            bossTimeMobs.SetActive(true);
            iTween.ColorTo(this.gameObject, iTween.Hash("r", 20, "time", 0.02));
            iTween.ColorFrom(this.gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));

            isDamaged = true;
            // Clearing isSearch here sends the boss straight into Attack on the next frame, even
            // if the player is far away.
            isSearch = false;

            if (isDamaged && MenuMgr.isEffectSound) {
                GetComponent<AudioSource>().PlayOneShot(_hurtSound);
            }

            enemyHp -= PlayerBulletScript.bulletDamage;

            if (enemyHp <= 0) {
                isLive = false;
                DeadEnemy();
                GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy++;
                GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");

                // Integer range 0 to 99: 10 and above (90%) drops item 0 at height 0.5, and below
                // 10 (10%) drops item 1 at 0.9.
                int randomNum = Random.Range(0, 100);
                if (randomNum >= 10) {
                    GameObject spawnItem = Instantiate(_dropItem[0]) as GameObject;
                    spawnItem.transform.position = new Vector3(this.transform.position.x, 0.5f, this.transform.position.z);
                } else if (randomNum < 10) {
                    GameObject spawnItem = Instantiate(_dropItem[1]) as GameObject;
                    spawnItem.transform.position = new Vector3(this.transform.position.x, 0.9f, this.transform.position.z);
                }
            }
        }
    }
    void DeadEnemy() {
        if (MenuMgr.isEffectSound) {
            GetComponent<AudioSource>().PlayOneShot(_dieSound);
        }
        // SquidBossMobs checks for bossKill equal to 1 to kill its minions.
        mission.bossKill += 1;
        psySphereDmg.SetActive(false);
        bossTimeMobs.SetActive(false);
        psyAnimation.Stop("dance");
        psyAnimation.CrossFade("dead");

        // Removal is delayed 3 seconds so the death animation can play.
        Destroy(gameObject, 3f);
    }
}
