/*
 * Every 30 seconds, instantiates _dropMag at height 1 at a random x and z between -25 and 25.
 */
using UnityEngine;

public class regenMagItem : MonoBehaviour 
{
	public GameObject _dropMag;
	private float respawnDelay;
	public int maxDropMag = 3;
	private float maxDelay = 30f;

	void Start() 
	{
	
	}

	void Update() 
	{
		respawnDelay += Time.deltaTime;

		// Resetting to 0 drops the frame's overshoot, so intervals run slightly over 30 s.
		if(respawnDelay >= maxDelay)
		{
			respawnDelay = 0;
			RespawnMag();
		}
	}

	void RespawnMag()
	{
		GameObject obj = Instantiate(_dropMag) as GameObject;

		float x = Random.Range(-25f, 25f);
		float z = Random.Range(-25f, 25f);

		obj.transform.position = new Vector3(x, 1, z);
	}
}
