/*
 * Spawns one collectible butter at a random one of six named points once the Mission kill count
 * reaches its target.
 */
using UnityEngine;

public class Mission_majesticBt : MonoBehaviour {

	public GameObject _majesticButter;

	int createOne;

	void Start () {
	
	}
	

	void Update () {
		// The mission object is looked up by name on every frame to read both counts.
		int killNum = GameObject.Find("__Mission").GetComponent<Mission>().currentEnemy;
		int maxEnemy = GameObject.Find("__Mission").GetComponent<Mission>().maxEnemy;	
	
		// Update keeps calling CreateButter for as long as the counts match, so that method has to
		// guard against repeat spawns.
		if(killNum == maxEnemy){
			CreateButter();
		}

	}

	void CreateButter(){
		// createOne rises on each call, so only the first call, with the value 1, spawns.
		createOne++;
		if(createOne<2){
			GameObject instButter = Instantiate(_majesticButter) as GameObject;
			// Random.Range with ints excludes the top value, so 0 to 6 picks one of the six points.
			int ran = Random.Range(0,6);
			if(ran == 0){
				instButter.transform.position = GameObject.Find("respawnButterPos1").transform.position;		
			}
			if(ran ==1){
				instButter.transform.position = GameObject.Find("respawnButterPos2").transform.position;		
			}
			if(ran ==2){
				instButter.transform.position = GameObject.Find("respawnButterPos3").transform.position;		
			}
			if(ran ==3){
				instButter.transform.position = GameObject.Find("respawnButterPos4").transform.position;		
			}
			if(ran ==4){
				instButter.transform.position = GameObject.Find("respawnButterPos5").transform.position;		
			}
			if(ran == 5){
				instButter.transform.position = GameObject.Find("respawnButterPos6").transform.position;		
			}
		}
	}




}
