/*
 * Spins a dropped item while timeScale is 1 and removes it after 13 seconds or on contact with the
 * Player.
 */
using UnityEngine;

public class RemoveDropItem : MonoBehaviour 
{
	private float startTime;
	
	void Start() 
	{
		// The second argument is a delay in seconds, so the item lasts at most 13 s.
		Destroy(this.gameObject, 13);
	}

	void Update() 
	{
		if(Time.timeScale == 1)
		{
			this.gameObject.transform.Rotate(0, 1, 0);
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
