/*
 * Spawns a copy of _particle at this object's position when FireEffect is called.
 */
using UnityEngine;

public class ParticleEffect : MonoBehaviour {

	public GameObject _particle;
	
	public void FireEffect(){
		
		GameObject effect = Instantiate (_particle) as GameObject;
		effect.transform.position = transform.position;	

	}
}
