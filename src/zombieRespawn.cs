/*
 * Spawns a random enemy prefab at a random child of SpawnPoints about every 4.5 s, until
 * maxRespawnNum (30 by default) have been made.
 */
using UnityEngine;
using System.Collections;

public class zombieRespawn : MonoBehaviour 
{
	public Transform[] spawnPoint;
	public GameObject[] _enemy;
	public int maxRespawnNum = 30;
	public int currentRespawnNum;
	private float respawnDelay;
	private float maxDelay = 4.5f;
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
				MakeZombie();
		}
    }

	void MakeZombie()
	{
		StartCoroutine(CreateZombie());
	}

	IEnumerator CreateZombie()
	{
		// Index 0 is SpawnPoints' own transform from GetComponentsInChildren, so only child points
		// are picked.
		int index = Random.Range(1, spawnPoint.Length);
		int rnd = Random.Range(0, _enemy.Length);
		GameObject obj = Instantiate(_enemy[rnd], spawnPoint[index].position, Quaternion.identity) as GameObject;
		// Nothing in this class lowers the count, so once it reaches the cap Update makes no more.
		currentRespawnNum++;
		if(currentRespawnNum >= maxRespawnNum)
			currentRespawnNum = maxRespawnNum;

		yield return null;
	}
}
