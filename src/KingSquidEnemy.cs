/*
 * Drives a boss enemy that patrols between two waypoints until the player object SKY3 comes within
 * 10 units or a bullet hits it, then turns, chases the player and strikes it on a frame-counted
 * cooldown. Update chooses patrol or attack from isSearch and isLive. OnCollisionEnter subtracts
 * bullet damage and marks the boss as damaged, so it stops going back to patrol; at 0 HP it calls
 * DeadEnemy, updates the Mission counters and drops an item. DeadEnemy raises Mission.bossKill,
 * which SquidBossMobs polls to kill its minions, and hides the bossTimeMobs group that the first
 * hit shows.
 */
using UnityEngine;

public class KingSquidEnemy : MonoBehaviour {
    Mission mission;

    public GameObject bossTimeMobs;
    public GameObject wayPoint0;
    public GameObject wayPoint1;
    public float moveSpeed = 1.5f;
    public float rotationSpeed = 2f;
    public int enemyHp = 500;
    public int enemyDamage = 40;

    /// <summary>
    /// False while heading to wayPoint0 and true while heading to wayPoint1; WayPointMove flips it
    /// on arrival.
    /// </summary>
    bool isWayPoint = false;
    /// <summary>
    /// True while patrolling. Search clears it when the player is near, and Attack sets it again
    /// when the player is farther than 10 units and the boss has not been hit.
    /// </summary>
    bool isSearch = true;
    public GameObject target;
    public float maxDelay = 150f;
    /// <summary>
    /// Frame counter for strikes. Attack subtracts 1 in each frame the player is within 1.2 units
    /// and strikes when it reaches 0, then reloads maxDelay, so with 150 the hits come 150 in-range
    /// frames apart.
    /// </summary>
    public float currentDelay;
    float enemySpawnTime = 3f;
    float deltaSpawnTime;
    public bool isLive = true;
    /// <summary>
    /// Set by the first bullet hit and not cleared in this class. Once true, Attack no longer sends
    /// the boss back to patrol when the player moves away.
    /// </summary>
    public bool isDamaged = false;

    /// <summary>
    /// Index 0 drops on about 90% of deaths and index 1 on the rest, so the array needs at least
    /// two entries.
    /// </summary>
    public GameObject[] _dropItem;

    NavMeshAgent enemyNav;
    CapsuleCollider enemyCollider;

    Animation kingSquidAni;

    public AudioSource mobAudioSource;
    public AudioClip _attackSound;
    public AudioClip _hurtSound;
    public AudioClip _dieSound;

    void Start() {
        // 애니메이션 설정
        kingSquidAni = GameObject.Find("KingSquid").GetComponent<Animation>();
        mission = GameObject.Find("__Mission").GetComponent<Mission>();

        target = GameObject.Find("SKY3");

        mobAudioSource = GetComponent<AudioSource>();
        enemyNav = GetComponent<NavMeshAgent>();
        enemyCollider = GetComponent<CapsuleCollider>();

        // With legacy animation layers, higher layers take precedence, so dead (layer 4) overrides
        // attack, walk and idle; dead also plays at half speed.
        kingSquidAni["idle"].layer = 1;
        kingSquidAni["walk"].layer = 2;
        kingSquidAni["walk"].speed = 1f;
        kingSquidAni["attack"].layer = 3;
        kingSquidAni["dead"].layer = 4;
        kingSquidAni["dead"].speed = 0.5f;
    }

    void Update() {
        // Behaviour runs only at a time scale of exactly 1, so pausing or slowing time freezes it.
        // After death the nav agent and collider are switched off every frame, so the body no
        // longer blocks or gets hit.
        if (isLive && Time.timeScale == 1) {
            if (isSearch) {
                WayPointMove();
                Search();
            }
            else {
                Attack();
            }
        } else if(!isLive) {
            enemyNav.enabled = false;
            enemyCollider.enabled = false;
        }
    }

    void WayPointMove() {
        if (!isWayPoint) {
            // Slerp covers only a fraction of the turn each frame, about 0.033 of the remaining
            // angle at 60 fps with rotationSpeed 2. Translate moves along the current facing, so
            // the path curves while the boss turns.
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(wayPoint0.transform.position - this.transform.position), Time.smoothDeltaTime * rotationSpeed);
            transform.Translate(Vector3.forward * Time.smoothDeltaTime * moveSpeed);

            // Coming within 0.5 units counts as arrival and swaps the target waypoint.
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
        kingSquidAni.CrossFade("walk");
        float distance = Vector3.Distance(target.transform.position, this.transform.position);

        // Switches to attack mode when the player is within 10 units, unless a hit has already
        // done so.
        if (!isDamaged && distance <= 10f) {
            isSearch = false;
        }
    }

    void Attack() {
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation,
            Quaternion.LookRotation(target.transform.position - this.transform.position), Time.smoothDeltaTime * 5f);

        float distance = Vector3.Distance(target.transform.position, this.transform.position);

        // There are three bands. Beyond 10 units an unhit boss goes back to patrolling; under 1.2
        // units it counts down to the next strike; anywhere in between it walks straight at the
        // player at a fixed 2 units per second, not moveSpeed.
        if (distance > 10f && !isDamaged) {
            isSearch = true;
        }
        else if (distance < 1.2f) {
            currentDelay -= 1;

            if (currentDelay <= 0f) {
                kingSquidAni.CrossFade("attack");
                currentDelay = maxDelay;
                SkyState player = GameObject.Find("SKY3").GetComponent<SkyState>();
                // Damage is dealt only if an attack clip reports playing right after the
                // cross-fade; otherwise this cooldown cycle passes with no hit.
                if (kingSquidAni.IsPlaying("attack") || kingSquidAni.IsPlaying("attack2")) {
                    player.DamageCalulate(enemyDamage);
                    if (MenuMgr.isEffectSound) {
                        GetComponent<AudioSource>().PlayOneShot(_attackSound);
                    }
                }
            }
        }
        else {
            kingSquidAni.CrossFade("walk");
            kingSquidAni["walk"].speed = 1f;
            this.transform.position += (target.transform.position - this.transform.position).normalized * 2f * Time.deltaTime;
        }
    }


    void OnCollisionEnter(Collision collision) {
        if (collision.transform.tag == "playerBullet" && isLive) {
            // The first hit shows the bossTimeMobs group, and DeadEnemy hides it again.
            bossTimeMobs.SetActive(true);
            iTween.ColorTo(this.gameObject, iTween.Hash("r", 20, "time", 0.02));
            iTween.ColorFrom(this.gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));

            isDamaged = true;

            if (isDamaged) {
                
                if (MenuMgr.isEffectSound) {
                    GetComponent<AudioSource>().PlayOneShot(_hurtSound);
                }

                isSearch = false;
                // Each hit nudges the boss one frame's worth toward the player and partly turns
                // it, and clearing isSearch puts it straight into attack mode.
                this.transform.position += (target.transform.position - this.transform.position).normalized * 2f * Time.deltaTime;
                this.transform.rotation = Quaternion.Slerp(this.transform.rotation,
            Quaternion.LookRotation(target.transform.position - this.transform.position), Time.smoothDeltaTime * 5f);
            }

            // bulletDamage is a static value shared by all player bullets. With the default 500 HP
            // and 25 per bullet, the twentieth hit kills.
            enemyHp -= PlayerBulletScript.bulletDamage;

            if (enemyHp <= 0) {
                // isLive is cleared first, so the isLive check in this handler ignores any later
                // bullet collisions.
                isLive = false;
                DeadEnemy();
                GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy++;
                GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");

                // Integer Random.Range excludes 100, so the roll is 0 to 99. Values of 10 and up
                // (90%) drop item 0 at height 0.5, and values under 10 (10%) drop item 1 at height
                // 0.9.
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
        // Raises the shared boss kill count; SquidBossMobs treats a value of 1 as the signal for
        // its minions to die.
        mission.bossKill += 1;
        bossTimeMobs.SetActive(false);
        kingSquidAni.Stop("walk");
        kingSquidAni.Stop("attack");
        kingSquidAni.Stop("idle");
        kingSquidAni.CrossFade("dead");

        // Destruction waits 3 seconds so the half-speed death animation and the sound can play.
        Destroy(gameObject, 3f);
    }
}
