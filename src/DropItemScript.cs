/*
 * Spins a pickup one degree about Y each frame while Time.timeScale is exactly 1, and destroys it
 * when a Player-tagged object collides with it.
 */
using UnityEngine;

public class DropItemScript : MonoBehaviour 
{
	void Start() 
	{
	
	}

	void Update() 
	{
		if(Time.timeScale == 1)
		{
			gameObject.transform.Rotate(0, 1, 0);
		}
	}

	void OnCollisionEnter(Collision collision)
	{
	   if(collision.transform.tag == "Player")
	   {
	  		Destroy(gameObject);
	   }
	}
}
