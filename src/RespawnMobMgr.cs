/*
 * Spawns a random enemy prefab at a random spawn point about every three seconds until fifteen
 * have been made.
 */
using UnityEngine;
using System.Collections;

public class RespawnMobMgr : MonoBehaviour 
{
	public Transform[] spawnPoint;
	public GameObject[] _enemy;
	public int currentRespawnNum;
	private int maxRespawnNum = 15;
	private float respawnDelay;
	private float maxDelay = 3f;
	public float startTime;
	public int currentEnemy;

    void Start()
    {
		spawnPoint = GameObject.Find("SpawnPoints").GetComponentsInChildren<Transform>();
    }

    void Update()
    {
      	startTime += Time.deltaTime;
		respawnDelay += Time.deltaTime;
		
		if(respawnDelay > maxDelay)
		{
			respawnDelay = 0;
			
			if(currentRespawnNum < maxRespawnNum)
				MakeMobs();
		}
    }

	void MakeMobs()
	{
		StartCoroutine(CreateMob());
	}

	IEnumerator CreateMob()
	{
		// GetComponentsInChildren also returns SpawnPoints' own transform at index 0, so the range
		// starts at 1. With four child points, Length is 5 and the index falls in 1 to 4.
		int index = Random.Range(1, spawnPoint.Length);
		int rnd = Random.Range(0, _enemy.Length);
		GameObject obj = Instantiate(_enemy[rnd], spawnPoint[index].position, Quaternion.identity) as GameObject;
		// Only this line raises the count. Once it reaches 15, Update stops spawning unless
		// another script lowers it.
		currentRespawnNum++;
		if(currentRespawnNum >= maxRespawnNum)
			currentRespawnNum = maxRespawnNum;

		yield return null;
	}
}
