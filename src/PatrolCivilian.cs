/*
 * Walks a civilian back and forth between two waypoints. If the player's bullets kill it, the
 * player is penalised: 500 is taken from SkyState.skyHP and its bloodTween effect is triggered.
 * isSearch is never cleared here, so the civilian patrols until death and reacts to the player
 * only with the hit flash and sound.
 */
using UnityEngine;

public class PatrolCivilian : MonoBehaviour {
    public GameObject wayPoint0;
    public GameObject wayPoint1;
    public float moveSpeed = 3f;
    public float rotationSpeed = 3f;
    public int enemyHp = 40;
    public int enemyDamage;

    /// <summary>
    /// False while heading to wayPoint0 and true toward wayPoint1; it flips when the civilian is
    /// within 0.5 units.
    /// </summary>
    bool isWayPoint = false;
    bool isSearch = true;
    public bool isLive = true;
    public bool isDamaged = false;

    NavMeshAgent enemyNav;
    CapsuleCollider enemyCollider;

    Animation civilianAni;

    public AudioSource mobAudioSource;
    public AudioClip _attackSound;
    public AudioClip _hurtSound;
    public AudioClip _dieSound;
    SkyState sky;

    void Start() {
        mobAudioSource = GetComponent<AudioSource>();

        // 애니메이션 설정
        civilianAni = GameObject.Find("NPC1").GetComponent<Animation>();

        enemyNav = GetComponent<NavMeshAgent>();
        enemyCollider = GetComponent<CapsuleCollider>();
        // Cached here because DeadEnemy needs it to apply the kill penalty.
        sky = GameObject.Find("SKY3").GetComponent<SkyState>();
        // walk plays at double speed and dead at half speed. dead is on the higher layer, so it
        // overrides walk.
        civilianAni["walk"].layer = 1;
        civilianAni["walk"].speed = 2f;
        
        civilianAni["dead"].layer = 2;
        civilianAni["dead"].speed = 0.5f;
    }

    void Update() {
        if (isLive && Time.timeScale == 1) {
            if (isSearch) {
                WayPointMove();
            }
        } else if(!isLive) {
            enemyNav.enabled = false;
            enemyCollider.enabled = false;
        }
    }

    void WayPointMove() {
        if (!isWayPoint) {
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(wayPoint0.transform.position - this.transform.position), Time.smoothDeltaTime * rotationSpeed);
            // Moves along the current facing while Slerp turns it gradually, so the path curves
            // toward the waypoint instead of snapping.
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


    void OnCollisionEnter(Collision collision) {
        if (collision.transform.tag == "playerBullet" && isLive) {
            iTween.ColorTo(this.gameObject, iTween.Hash("r", 20, "time", 0.02));
            iTween.ColorFrom(this.gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));

            isDamaged = true;

            if (isDamaged && MenuMgr.isEffectSound) {
                GetComponent<AudioSource>().PlayOneShot(_hurtSound);
            }

            // With the default 40 HP, any mix of bullets totalling 40 damage kills the civilian.
            enemyHp -= PlayerBulletScript.bulletDamage;

            if (enemyHp <= 0) {
                isLive = false;
                DeadEnemy();
            }
        }
    }
    void DeadEnemy() {
        // The penalty goes straight to skyHP without DamageCalulate. The message name must match a
        // method on the SkyState object.
        sky.skyHP -= 500;
        sky.SendMessage("bloodTween");
        if (MenuMgr.isEffectSound) {
            GetComponent<AudioSource>().PlayOneShot(_dieSound);
        }
        civilianAni.Stop("walk");
        civilianAni.CrossFade("dead");
        Destroy(this.gameObject, 3f);
    }
}
