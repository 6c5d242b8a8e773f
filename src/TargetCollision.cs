/*
 * Adds one target hit to the mission on this object's first player-bullet collision.
 */
using UnityEngine;

public class TargetCollision : MonoBehaviour {
	
	Mission mission;
	int collisionNumber;
	
	

	void Start (){
		mission=GameObject.Find("__Mission").GetComponent("Mission") as Mission;
	}
	
	void Update () {
	
	}
	
	
	void OnCollisionEnter(Collision col){

		if(col.transform.tag=="playerBullet"){
			// The counter stops later bullets on the same target from counting again.
			collisionNumber++;
			if(collisionNumber == 1){
				mission.currentTargetNum++;
				mission.SendMessage("TweenMissionKillMsg");
			}
		}
	}
}
