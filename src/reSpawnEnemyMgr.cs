/*
 * Runs survival waves. Once the mission flags a wave as started, it counts elapsed time and every
 * four seconds spawns an enemy for the current wave at a random point, up to that wave's cap.
 * Enemies report kills into currentEnemy and totalKill. When a wave's kills reach the cap,
 * WaveLevelUp advances the wave, raises the cap on even waves and adds mission time.
 */
using UnityEngine;
using System.Collections;

public class reSpawnEnemyMgr : MonoBehaviour {

	public GameObject[] _enemy;
    public GameObject _achievement;
    public int currentRespawnNum;
    /// <summary>
    /// Per-wave spawn and kill cap; it starts at 5 and grows by 5 on every even wave.
    /// </summary>
    private int maxRespawnNum = 5;
    private float respawnDelay;
    private float maxDelay = 4f;
    /// <summary>
    /// Seconds elapsed while waves run; each enemy reads it at spawn to choose its stat tier.
    /// </summary>
    public float startTime = 0f;
    public UILabel waveCount;
    public UILabel waveNumLabel;
    public UILabel currentKillLabel;
    public UILabel maxKillLabel;
    public UILabel totalKillLabel;
    public UILabel enemyKillNumLabel;
    public UILabel achievKillLabel;
    public UILabel achievBonusLabel;

    private int currentWaveLevel = 1;
    private int maxWaveLevel = 20;

    /// <summary>
    /// True during a wave change, holding off spawns until the new wave begins.
    /// </summary>
    private bool isWaveComplate;
    public int[] killAchievNumber;
    public int[] bonusButter;

    private SurvivalMission survivalMission;
    private SurvivalMission missionTime;

    public int currentEnemy;
    public int totalKill;
    public int bestTotalKill;

    void Start () {

        EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5" };
        waveCount = GameObject.Find("Label(Wave)").GetComponent<UILabel>();
        survivalMission = GameObject.Find("__Mission").GetComponent<SurvivalMission>();
        // Both fields hold the same component from __Mission.
        missionTime = GameObject.Find("__Mission").GetComponent<SurvivalMission>();

        waveCount.enabled = false;
        // Fades the achievement panel to invisible at start.
        TweenAlpha.Begin(_achievement, 0.1f, 0);
    }
	
	void Update () {

        // Nothing advances, not even elapsed time, until the mission starts a wave.
        if(!survivalMission.isWaveStart)
          return;

        startTime += Time.deltaTime;
        respawnDelay += Time.deltaTime;

        if (respawnDelay > maxDelay)
        {
            respawnDelay = 0;

            // WaveLevelUp zeroes currentEnemy at once, so later ticks during its waits do not
            // start it again.
            if(currentEnemy >= maxRespawnNum)
                StartCoroutine(WaveLevelUp());

            // Spawns one enemy per tick while under the cap and not between waves; with the cap at
            // 5, a full wave spawns over about 20 seconds.
            if (currentRespawnNum < maxRespawnNum && !isWaveComplate)
                ReSpawnEnemy();
        }
		
	}

    private void ReSpawnEnemy()
    {
        float randX = Random.Range(-18f, 18f);
        float randZ = Random.Range(-18f, 18f);

        // Only the prefab whose index is one less than the wave is spawned, for example _enemy[2]
        // on wave 3; the count still rises if the wave has no prefab.
        for (int i = 0; i < _enemy.Length; i++)
        {
            if (currentWaveLevel == i + 1)
            {
                GameObject enemy = Instantiate(_enemy[i]) as GameObject;
                enemy.transform.position = new Vector3(randX, 0, randZ);
            }
        }
        currentRespawnNum++;
        if(currentRespawnNum >= maxRespawnNum)
        {
            currentRespawnNum = maxRespawnNum;
        }
    }

    /// <summary>
    /// Spawns _enemy[8] at a random point, only during wave 1, counting it toward the cap.
    /// </summary>
    private void ReSpawnBoss()
    {
        GameObject enemy;
        int num = 0;
        float randX = Random.Range(-18f, 18f);
        float randZ = Random.Range(-18f, 18f);

        if(currentWaveLevel == 1)
        {
            num++;

            if(num == 1)
            {
                enemy = (GameObject)Instantiate(_enemy[8]);
                enemy.transform.position = new Vector3(randX, 0, randZ);
                currentRespawnNum++;
            }
        }
        if(currentRespawnNum >= maxRespawnNum)
        {
            currentRespawnNum = maxRespawnNum;
        }
    }

    void OnGUI()
    {
        waveNumLabel.text = currentWaveLevel.ToString();
        currentKillLabel.text = currentEnemy.ToString();
        maxKillLabel.text = maxRespawnNum.ToString();
        totalKillLabel.text = totalKill.ToString();
        enemyKillNumLabel.text = totalKill.ToString();
    }

    /// <summary>
    /// Uses the first threshold equal to totalKill to pick, add and save the bonus. It then fades
    /// the panel in over 1 second, holds 3, fades out over 2 and deactivates it.
    /// </summary>
    public IEnumerator ShowAchievement(){

        achievKillLabel.text = totalKill.ToString()+"  kills";

        if(totalKill == killAchievNumber[0]){
            achievBonusLabel.text = "+ " + bonusButter[0].ToString();
            ButterCoin.Instance().myButter += bonusButter[0];
            EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
        }
        else if(totalKill == killAchievNumber[1]){
            achievBonusLabel.text = "+ " + bonusButter[1].ToString();
            ButterCoin.Instance().myButter += bonusButter[1];
            EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
        }
        else if(totalKill == killAchievNumber[2]){
            achievBonusLabel.text = "+ " + bonusButter[2].ToString();
            ButterCoin.Instance().myButter += bonusButter[2];
            EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
        }
        else if(totalKill == killAchievNumber[3]){
            achievBonusLabel.text = "+ " + bonusButter[3].ToString();
            ButterCoin.Instance().myButter += bonusButter[3];
            EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
        }
        else if(totalKill == killAchievNumber[4]){
            achievBonusLabel.text = "+ " + bonusButter[4].ToString();
            ButterCoin.Instance().myButter += bonusButter[4];
            EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
        }
        else if(totalKill == killAchievNumber[5]){
            achievBonusLabel.text = "+ " + bonusButter[5].ToString();
            ButterCoin.Instance().myButter += bonusButter[5];
            EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
        }
        else if(totalKill == killAchievNumber[6]){
            achievBonusLabel.text = "+ " + bonusButter[6].ToString();
            ButterCoin.Instance().myButter += bonusButter[6];
            EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
        }
        else if(totalKill == killAchievNumber[7]){
            achievBonusLabel.text = "+ " + bonusButter[7].ToString();
            ButterCoin.Instance().myButter += bonusButter[7];
            EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
        }

        TweenAlpha.Begin(_achievement, 1, 1);
        NGUITools.SetActive(_achievement, true);
        yield return new WaitForSeconds(3f);
        TweenAlpha.Begin(_achievement, 2, 0);
        yield return new WaitForSeconds(2f);
        NGUITools.SetActive(_achievement, false);
    }
    
    IEnumerator WaveLevelUp()
    {
        // Counters reset before the first wait, while this flag keeps Update from spawning during
        // the change.
        isWaveComplate = true;

        currentEnemy = 0;
        currentRespawnNum = 0;
        
        yield return new WaitForSeconds(1f);

        currentWaveLevel++;
    
        // After wave 1 the cap goes from 5 to 10 for wave 2, stays 10 for wave 3 and becomes 15
        // for wave 4.
        if(currentWaveLevel % 2 == 0)
        {
            maxRespawnNum += 5;
        }

        missionTime.timeLeft += 60;

        waveCount.enabled = true;
        waveCount.text = "Wave " + currentWaveLevel.ToString();
        // Shows the Wave N banner for two seconds before spawning resumes.
        yield return new WaitForSeconds(2f);
        isWaveComplate = false;
        waveCount.enabled = false;
    }

}
