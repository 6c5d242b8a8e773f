/*
 * Every ten seconds of accumulated frame time, spawns a copy of _dropMag at a random child of
 * SpawnPoints_Mag until currentRespawnNum reaches maxRespawnNum. This class only ever raises the
 * count, so with the default cap of three, this class spawns at most three drops.
 */
using UnityEngine;
using System.Collections;

public class MagRespawnMgr : MonoBehaviour {

    public Transform[] spawnPoint;
    public GameObject _dropMag;
    
    private float respawnDelay;
    private float maxDelay = 10.0f;
    public float startTime = 0;

    public int maxRespawnNum = 3;
    public int currentRespawnNum;

    // Use this for initialization
    void Start ()
    {
        // GetComponentsInChildren also returns the parent's own Transform, at index 0.
        spawnPoint = GameObject.Find("SpawnPoints_Mag").GetComponentsInChildren<Transform>();
    }
	
	// Update is called once per frame
	void Update ()
    {        
        startTime += Time.deltaTime;    
        respawnDelay += Time.deltaTime;
        // respawnDelay resets even when the cap has been reached, so there is at most one spawn
        // attempt per ten-second window.
        if (respawnDelay > maxDelay)
        {
            respawnDelay = 0;
            if (currentRespawnNum < maxRespawnNum)
            {
                MakeMag();
            }
        }
    }

    void MakeMag()
    {
        StartCoroutine(CreateMag());
    }

    IEnumerator CreateMag()
    {
        // Integer Random.Range excludes its upper bound, so with four entries this picks 1, 2 or 3
        // and never the parent at index 0.
        int nextrand = Random.Range(1, spawnPoint.Length);
        GameObject instanceMag = Instantiate(_dropMag, spawnPoint[nextrand].position, Quaternion.identity) as GameObject;
        currentRespawnNum++;
        if (currentRespawnNum >= maxRespawnNum)
        {
            currentRespawnNum = maxRespawnNum;
        }
        yield return null;
    }
}
