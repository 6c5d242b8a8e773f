/*
 * Drives one survival-mode enemy. At start it reads the manager's elapsed wave time to pick a
 * health and damage tier. Each unpaused frame it turns toward the player object and walks at it
 * until close, where it rolls timed attacks. Bullet hits subtract damage, and a kill updates the
 * manager's counters, the saved best, achievements and item drops.
 */
using UnityEngine;
using System;

public class SurvivalEnemy : MonoBehaviour {

    public float moveSpeed = 2f;
    public float rotationSpeed = 3f;
    public int enemyHp;
    public int enemyDamage;
    public GameObject target;
    /// <summary>
    /// Counted in frames, not seconds: TargetAttack subtracts one per in-range frame, so 70 means
    /// about 70 frames between attack rolls.
    /// </summary>
    public float maxDelay = 70f; //딜레이 시간(공격속도))
    public float currentDelay;
    private float deltaSpawnTime;
    private float enemySpawnTime = 3f;
    private NavMeshAgent enemyNav;
    private CapsuleCollider enemyCollider;
    private reSpawnEnemyMgr respawnEnemyMgr;
    public AudioSource mobAudioSource;
    public AudioClip _attackSound;
    public AudioClip _hurtSound;
    public AudioClip _dieSound;
    public bool isLive = true;
    public GameObject[] _dropItem;
    public int[] rewardCoin;
    /// <summary>
    /// Copied from the manager's startTime, which grows while waves run, so enemies spawned later
    /// get stronger stats in EnemyUpgrade.
    /// </summary>
    public float survivTimeLeft;

    const string SURVIVAL_SCORE_KEY = "SURVIVAL_SCORE_KEY";
    const string SURVIVAL_ACHIEVE_KEY = "SURVIVAL_ACHIEVE_KEY";


    void Start () {

        for(int i=0;i<10;i++){
            EncryptedPlayerPrefs.GetInt("achievementPanel" + i);
        }
        EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5" };

        target = GameObject.Find("SKY3");
        mobAudioSource = GetComponent<AudioSource>();
        enemyNav = GetComponent<NavMeshAgent>();
        enemyCollider = GetComponent<CapsuleCollider>();
        respawnEnemyMgr = GameObject.Find("__RespawnEnemy").GetComponent<reSpawnEnemyMgr>();
        survivTimeLeft = GameObject.Find("__RespawnEnemy").GetComponent<reSpawnEnemyMgr>().startTime;

        // Higher layers take priority, so dead on layer 5 overrides attack, walk and idle when it
        // plays.
        animation["idle"].layer=1;
        animation["walk"].layer=2;
        animation["walk"].speed=1f;
        animation["attack"].layer=3;
        animation["dead"].layer=5;
        animation["dead"].speed=0.5f;
        EnemyUpgrade();
    }
	
	void Update () {

        // Any time scale other than 1, such as a pause at 0, freezes the enemy; a dead enemy
        // disables its agent and collider so it no longer moves or takes hits.
        if(isLive && Time.timeScale == 1.0f){
            TargetAttack();
        }

        else if(!isLive)
        {
            enemyNav.enabled = false;
            enemyCollider.enabled = false;
        }
	}

    /// <summary>
    /// Picks the first tier the elapsed time exceeds. At 80 seconds the enemy gets 150 health and
    /// 28 damage, and at 50 or less the inspector values stay.
    /// </summary>
    private void EnemyUpgrade()
    {
        if(survivTimeLeft > 100f)
        {
            enemyHp = 200;
            enemyDamage = 38;
        }

        else if(survivTimeLeft > 70f)
        {
            enemyHp = 150;
            enemyDamage = 28;
        }

        else if(survivTimeLeft > 50f)
        {
            enemyHp = 100;
            enemyDamage = 18;
        }

    }

    public void TargetAttack()
    {
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.smoothDeltaTime * 5);

        float targetDist = Vector3.Distance(target.transform.position, transform.position);

        // Inside 1.9 units the enemy stops walking and counts down to its next attack roll.
        if(targetDist < 1.9) //인식거리
        {
            currentDelay--;

            if (currentDelay <=0)
            {
                // Range with int bounds excludes the upper one, so rand is 0 or 1. Damage lands
                // only if attack is playing when the delay expires, whichever roll started it.
                int rand = UnityEngine.Random.Range(0, 2);
                if(rand == 0)
                    animation.CrossFade("attack");
                currentDelay = maxDelay;

                SkyState pScript = GameObject.Find("SKY3").GetComponent<SkyState>();

                if (animation.IsPlaying("attack")) 
                {
                     pScript.DamageCalulate(enemyDamage);
                     if(MenuMgr.isEffectSound)
                         audio.PlayOneShot(_attackSound);
                }
            }

        }
        else 
        {
            animation.CrossFade("walk");
            // Moves straight at the target at 2 units per second of frame time, independent of the
            // nav agent's path.
            transform.position += (target.transform.position - transform.position).normalized * 2f * Time.deltaTime;
        }

    }

    void OnCollisionEnter(Collision collision)
    {
        // isLive blocks hits on an already dead enemy, so each kill is counted once.
        if( collision.transform.tag == "playerBullet" &&  isLive == true)
        {
            iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.02));
            iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));
            if(MenuMgr.isEffectSound)
                audio.PlayOneShot(_hurtSound);

            enemyHp = enemyHp - PlayerBulletScript.bulletDamage;

            if(enemyHp <= 0)
            {
                isLive = false;

                DeadEnemy();
               
                // currentEnemy is the manager's kill count for the current wave; reaching its cap
                // ends the wave.
                respawnEnemyMgr.currentEnemy++;
                respawnEnemyMgr.totalKill++;

                // Persists a new best as soon as this run's total passes the saved one.
                if(respawnEnemyMgr.totalKill > EncryptedPlayerPrefs.GetInt("BestTotalKill"))
                {
                    respawnEnemyMgr.bestTotalKill = respawnEnemyMgr.totalKill;
                    EncryptedPlayerPrefs.SetInt("BestTotalKill",respawnEnemyMgr.bestTotalKill);
                }

                SaveAchievement();

                // 61 to 99 drops item 0 (39 in 100), 0 to 17 drops item 1 (18 in 100), and 18 to
                // 60 drops nothing.
                int dropNumber = UnityEngine.Random.Range(0, 100); // 0 ~ 99
                if (dropNumber > 60){ // 61 ~ 99
                   GameObject drop = (GameObject)Instantiate(_dropItem[0]);
                   drop.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
                }

                else if (dropNumber < 18) { // 0 ~ 17
                   GameObject drop = (GameObject)Instantiate(_dropItem[1]);
                   drop.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
                }
            }
        }
    }

    /// <summary>
    /// For each of eight thresholds, fires only when the total equals it exactly and that slot's
    /// saved flag is not yet its own value i+1. It then stores the flag and has the manager run
    /// ShowAchievement, which pays that threshold's bonus.
    /// </summary>
    private void SaveAchievement(){
        if (respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[0] && EncryptedPlayerPrefs.GetInt("achievementPanel0") != 1){
            EncryptedPlayerPrefs.SetInt("achievementPanel0",1);
            respawnEnemyMgr.SendMessage("ShowAchievement");
        }

         if (respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[1] && EncryptedPlayerPrefs.GetInt("achievementPanel1") != 2){
            EncryptedPlayerPrefs.SetInt("achievementPanel1",2);
            respawnEnemyMgr.SendMessage("ShowAchievement");
        }

        if (respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[2] && EncryptedPlayerPrefs.GetInt("achievementPanel2") != 3){
            EncryptedPlayerPrefs.SetInt("achievementPanel2",3);
            respawnEnemyMgr.SendMessage("ShowAchievement");
        }

        if (respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[3] && EncryptedPlayerPrefs.GetInt("achievementPanel3") != 4){
            EncryptedPlayerPrefs.SetInt("achievementPanel3",4);
            respawnEnemyMgr.SendMessage("ShowAchievement");
        }

        if (respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[4] && EncryptedPlayerPrefs.GetInt("achievementPanel4") != 5){
            EncryptedPlayerPrefs.SetInt("achievementPanel4",5);
            respawnEnemyMgr.SendMessage("ShowAchievement");
        }

        if (respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[5] && EncryptedPlayerPrefs.GetInt("achievementPanel5") != 6){
            EncryptedPlayerPrefs.SetInt("achievementPanel5",6);
            respawnEnemyMgr.SendMessage("ShowAchievement");
        }

        if (respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[6] && EncryptedPlayerPrefs.GetInt("achievementPanel6") != 7){
            EncryptedPlayerPrefs.SetInt("achievementPanel6",7);
            respawnEnemyMgr.SendMessage("ShowAchievement");
        }

        if (respawnEnemyMgr.totalKill == respawnEnemyMgr.killAchievNumber[7] && EncryptedPlayerPrefs.GetInt("achievementPanel7") != 8){
            EncryptedPlayerPrefs.SetInt("achievementPanel7",8);
            respawnEnemyMgr.SendMessage("ShowAchievement");
        }
    }
    private void DeadEnemy()
    {
        if(MenuMgr.isEffectSound)
            audio.PlayOneShot(_dieSound);

        animation.Stop("walk");
        animation.Stop("attack");
        animation.Stop("idle");
        animation.CrossFade("dead");
        // Destroyed after three seconds so the half-speed death animation can play.
        Destroy(gameObject,3f);
    }

}
