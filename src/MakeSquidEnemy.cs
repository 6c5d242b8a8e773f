/*
 * Drives a regular enemy that keeps turning toward the player object SKY3 and walks straight at it
 * until within 1.9 units. In range, it strikes with one of two random attack clips on a
 * frame-counted cooldown. OnCollisionEnter subtracts the shared bullet damage; at 0 HP or below it
 * marks the enemy dead, plays the death sequence, updates the Mission kill counters and may drop
 * one of four items. There is no patrol phase, and bossKill is never touched.
 */
using UnityEngine;

public class MakeSquidEnemy : MonoBehaviour {
    Mission mission;

    public int enemyHp;
    public int enemyDamage;
    public float moveSpeed = 1.6f;
    public float rotationSpeed = 3f;
    public GameObject target;
    /// <summary>
    /// Counted in frames spent within range, not seconds; with 80, the enemy strikes once every 80
    /// in-range frames.
    /// </summary>
    public float maxDelay = 80f;
    public float currentDelay;
    public bool isLive = true;

    // 아이템 드랍
    public GameObject[] _dropItem;

    NavMeshAgent enemyNav;
    CapsuleCollider enemyCollider;

    public Animation squidAnimation;

    public AudioSource mobAudioSource;
    public AudioClip _attackSound;
    public AudioClip _hurtSound;
    public AudioClip _dieSound;

    void Start() {
        mission = GameObject.Find("__Mission").GetComponent<Mission>();
        target = GameObject.Find("SKY3");
        mobAudioSource = GetComponent<AudioSource>();
        //애니메이션 컴포넌트 설정
        squidAnimation = GetComponentInChildren<Animation>();

        enemyNav = GetComponent<NavMeshAgent>();
        enemyCollider = GetComponent<CapsuleCollider>();
        squidAnimation["idle"].layer = 1;
        squidAnimation["walk"].layer = 2;
        squidAnimation["walk"].speed = 1f;
        squidAnimation["attack"].layer = 3;
        squidAnimation["attack2"].layer = 4;
        squidAnimation["dead"].layer = 5;
        squidAnimation["dead"].speed = 0.5f;
    }

    void Update() {
        // Runs only at time scale 1. After death it keeps disabling the nav agent and collider, so
        // the body does not block or take hits.
        if (isLive && Time.timeScale == 1) {
            TargetAttack();
        } else if(!isLive) {
            enemyNav.enabled = false;
            enemyCollider.enabled = false;
        }
    }

    public void TargetAttack() {
        // Turns a fraction of the way each frame, about 0.083 of the remaining angle at 60 fps
        // with the factor 5.
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation,
            Quaternion.LookRotation(target.transform.position - this.transform.position), Time.smoothDeltaTime * 5f);

        float distance = Vector3.Distance(target.transform.position, this.transform.position);

        // Under 1.9 units it counts down to a strike. Otherwise it walks directly at the player at
        // a fixed 2 units per second, using neither moveSpeed nor the nav agent.
        if (distance < 1.9f) {
            currentDelay -= 1;

            if (currentDelay <= 0f) {
                // The integer max is exclusive, so the result is 0 or 1 and picks attack or
                // attack2 with equal odds.
                int _attackNum = Random.Range(0, 2);
                if (_attackNum == 0) {
                    squidAnimation.CrossFade("attack");
                } else {
                    squidAnimation.CrossFade("attack2");
                }
                currentDelay = maxDelay;
                SkyState player = GameObject.Find("SKY3").GetComponent<SkyState>();
                // Damage lands only if one of the attack clips reports playing right after the
                // cross-fade.
                if (squidAnimation.IsPlaying("attack") || squidAnimation.IsPlaying("attack2")) {
                    player.DamageCalulate(enemyDamage);
                    if (MenuMgr.isEffectSound) {
                        GetComponent<AudioSource>().PlayOneShot(_attackSound);
                    }
                }
            }
        }
        else {
            squidAnimation.CrossFade("walk");
            this.transform.position += (target.transform.position - this.transform.position).normalized * 2f * Time.deltaTime;
        }
    }


    void OnCollisionEnter(Collision collision) {
        if (collision.transform.tag == "playerBullet" && isLive) {
            iTween.ColorTo(this.gameObject, iTween.Hash("r", 20, "time", 0.02));
            iTween.ColorFrom(this.gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));

            if (MenuMgr.isEffectSound) {
                GetComponent<AudioSource>().PlayOneShot(_hurtSound);
            }

            // bulletDamage is a static value shared by all player bullets.
            enemyHp -= PlayerBulletScript.bulletDamage;
            
            if (enemyHp <= 0) {
                isLive = false;
                DeadEnemy();
                GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy++;
                GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionKillMsg");
                // Over a roll of 0 to 99: 81–99 (19%) drops item 0, 61–80 (20%) item 1, 41–60
                // (20%) item 2, and 0–9 (10%) item 3 at the higher 0.9. Rolls of 10–40 (31%) drop
                // nothing, and the array needs four entries.
                int randomNum = Random.Range(0, 100);
                if (randomNum > 80) {
                    GameObject spawnItem = Instantiate(_dropItem[0]) as GameObject;
                    spawnItem.transform.position = new Vector3(this.transform.position.x, 0.5f, this.transform.position.z);
                } else if (randomNum > 60) {
                    GameObject spawnItem = Instantiate(_dropItem[1]) as GameObject;
                    spawnItem.transform.position = new Vector3(this.transform.position.x, 0.5f, this.transform.position.z);
                } else if (randomNum > 40) {
                    GameObject spawnItem = Instantiate(_dropItem[2]) as GameObject;
                    spawnItem.transform.position = new Vector3(this.transform.position.x, 0.5f, this.transform.position.z);
                } else if (randomNum < 10) {
                    GameObject spawnItem = Instantiate(_dropItem[3]) as GameObject;
                    spawnItem.transform.position = new Vector3(this.transform.position.x, 0.9f, this.transform.position.z);
                }
            }
        }
    }
    public void DeadEnemy() {
        if (MenuMgr.isEffectSound) {
            GetComponent<AudioSource>().PlayOneShot(_dieSound);
        }
        squidAnimation.Stop("walk");
        squidAnimation.Stop("attack");
        squidAnimation.Stop("attack2");
        squidAnimation.Stop("idle");
        squidAnimation.CrossFade("dead");

        // The object is removed 3 seconds later, which leaves time for the death animation.
        Destroy(gameObject, 3f);
    }
}
