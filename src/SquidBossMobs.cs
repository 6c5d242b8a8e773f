/*
 * Drives a minion that chases the player object SKY3 and strikes with a random attack clip on a
 * frame-counted cooldown. It also dies as soon as Mission.bossKill equals 1, which the boss
 * scripts set in their DeadEnemy. Death can come from that check in Update or from bullet damage
 * in OnCollisionEnter. Because DeadEnemy is called every frame after death, deadNum limits the
 * sound, animation and scheduled destroy to the first call. Killing a minion drops an item but
 * leaves the Mission kill counters unchanged.
 */
using UnityEngine;

public class SquidBossMobs : MonoBehaviour {
    Mission mission;

    public int enemyHp;
    public int enemyDamage;
    public float moveSpeed = 1.6f;
    public float rotationSpeed = 3f;
    public GameObject target;
    public float maxDelay = 80f;
    public float currentDelay;
    public bool isLive = true;
    /// <summary>
    /// Counts DeadEnemy calls; only the first call does anything.
    /// </summary>
    public int deadNum;

    // 아이템 드랍
    public GameObject[] _dropItem;

    NavMeshAgent enemyNav;
    CapsuleCollider enemyCollider;

    Animation squidAni;

    public AudioSource mobAudioSource;
    public AudioClip _attackSound;
    public AudioClip _hurtSound;
    public AudioClip _dieSound;

    void Start() {
        squidAni = GetComponentInChildren<Animation>();

        mission = GameObject.Find("__Mission").GetComponent<Mission>();
        
        target = GameObject.Find("SKY3");
        mobAudioSource = GetComponent<AudioSource>();
        
        enemyNav = GetComponent<NavMeshAgent>();
        enemyCollider = GetComponent<CapsuleCollider>();
        squidAni["idle"].layer = 1;
        squidAni["walk"].layer = 2;
        squidAni["walk"].speed = 1f;
        squidAni["attack"].layer = 3;
        squidAni["attack2"].layer = 4;
        squidAni["dead"].layer = 5;
        squidAni["dead"].speed = 0.5f;
    }

    void Update() {
        // The check is for exactly 1; the boss death handlers raise bossKill.
        if (mission.bossKill == 1) {
            isLive = false;
        }
        if (isLive && Time.timeScale == 1) {
            TargetAttack();
        } else if(!isLive) {
            enemyNav.enabled = false;
            enemyCollider.enabled = false;
            // DeadEnemy runs again in every frame after death and relies on deadNum to act only
            // once.
            DeadEnemy();
        }
    }

    public void TargetAttack() {
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation,
            Quaternion.LookRotation(target.transform.position - this.transform.position), Time.smoothDeltaTime * 5f);

        float distance = Vector3.Distance(target.transform.position, this.transform.position);

        // Under 1.9 units the frame counter ticks toward a strike; with maxDelay 80 that gives one
        // strike per 80 in-range frames. Farther away, the minion walks straight at the player at
        // 2 units per second.
        if (distance < 1.9f) {
            currentDelay -= 1;

            if (currentDelay <= 0f) {
                // The integer max is exclusive, so the result is 0 or 1 with equal odds.
                int _attackNum = Random.Range(0, 2);
                if (_attackNum == 0) {
                    squidAni.CrossFade("attack");
                } else {
                    squidAni.CrossFade("attack2");
                }
                currentDelay = maxDelay;
                SkyState player = GameObject.Find("SKY3").GetComponent<SkyState>();
                // Damage is dealt only if an attack clip reports playing right after the
                // cross-fade.
                if (squidAni.IsPlaying("attack") || squidAni.IsPlaying("attack2")) {
                    player.DamageCalulate(enemyDamage);
                    if (MenuMgr.isEffectSound) {
                        GetComponent<AudioSource>().PlayOneShot(_attackSound);
                    }
                }
            }
        }
        else {
            squidAni.CrossFade("walk");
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
            enemyHp -= PlayerBulletScript.bulletDamage;
            
            if (enemyHp <= 0) {
                isLive = false;
                DeadEnemy();
                // Over a roll of 0 to 99: 81–99 (19%) drops item 0, 61–80 (20%) item 1, 41–60
                // (20%) item 2, and 0–9 (10%) item 3 at height 0.9. Rolls of 10–40 (31%) drop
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
        deadNum++;
        // This also blocks the second call that comes when a bullet kill is followed by Update on
        // the next frame.
        if(deadNum == 1) {
            if (MenuMgr.isEffectSound) {
                GetComponent<AudioSource>().PlayOneShot(_dieSound);
            }
            squidAni.Stop("walk");
            squidAni.Stop("attack");
            squidAni.Stop("attack2");
            squidAni.Stop("idle");
            squidAni.CrossFade("dead");

            Destroy(gameObject, 3f);
        }
    }
}
