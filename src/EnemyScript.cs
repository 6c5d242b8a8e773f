/*
 * Enemy that turns toward the object named "Player" every frame and walks at it until within 10
 * units, where it only cycles a frame-counted delay. Each player bullet takes 10 HP, and a kill
 * may leave an item. WayPointMove, Search and Attack hold a two-point patrol and an 18-unit
 * detection range, linked through isSearch.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour {

	public GameObject wayPoint0;
	public GameObject wayPoint1;
	/// <summary>
	/// False while heading to wayPoint0, true while heading to wayPoint1; it flips on arrival
	/// within 0.5 units.
	/// </summary>
	bool isWayPoint;
	public GameObject target;

	public float moveSpeed = 3;
	public float rotationSpeed = 3;
	/// <summary>
	/// At 10 damage per bullet, 40 HP dies on the fourth hit.
	/// </summary>
	public int enemyHp = 40;

	public float currentDelay = 0;
	bool isSearch = true;

	float deltaSpawnTime = 0;
	public float maxDelay = 70f;
	float enemySpawnTime  = 3f;

	public GameObject[] _dropItem;
	// Use this for initialization
	void Start ()
	{
		// Starts full, so the first in-range cycle waits maxDelay frames.
		currentDelay = maxDelay;

		target = GameObject.Find( "Player");
	}

	void Update()
	{
		TargetAttack();
	}
	
	void WayPointMove()
	{
		if( !isWayPoint )
		{
			transform.rotation = Quaternion.Slerp ( transform.rotation, Quaternion.LookRotation( ( wayPoint0.transform.position - transform.position ) ), Time.smoothDeltaTime * rotationSpeed ); 
			transform.Translate( Vector3.forward * Time.smoothDeltaTime * moveSpeed );

			if( Vector3.Distance( transform.position, wayPoint0.transform.position) <= 0.5f)
			{
				isWayPoint  = true;
			}

		}
		else
		{
			transform.rotation = Quaternion.Slerp ( transform.rotation, Quaternion.LookRotation( ( wayPoint1.transform.position - transform.position ) ), Time.smoothDeltaTime * rotationSpeed ); 
			transform.Translate( Vector3.forward * Time.smoothDeltaTime * moveSpeed );
			if( Vector3.Distance( transform.position, wayPoint1.transform.position) <= 0.5f)
			{
				isWayPoint = false;
			}

		}
	}

	void Search()
	{
		float dis = Vector3.Distance( target.transform.position, transform.position );
		// Search ends at 18 units and Attack resumes searching only beyond 18, so the state flips
		// on one shared threshold.
		if(dis <= 18.0f)
		{
			isSearch = false;
		}

	}

	void Attack()
	{
		transform.rotation = Quaternion.Slerp ( transform.rotation, Quaternion.LookRotation( ( target.transform.position - transform.position ) ), Time.smoothDeltaTime * 5 );
		float dis = Vector3.Distance( target.transform.position, transform.position );
		if( dis > 18.0f )
		{
			isSearch =  true;
		}
		else if( dis < 10.0f )
		{
			currentDelay -= 1;

			if( currentDelay <= 0 )
			{
				currentDelay = maxDelay;
			}
		}
		else
		{
			transform.position += ( target.transform.position - transform.position ).normalized * 2 * Time.deltaTime;
		}
	}

	public  void TargetAttack()
	{
		// A Slerp factor of 5 times smoothDeltaTime eases the rotation toward the target rather
		// than snapping to it.
		transform.rotation = Quaternion.Slerp ( transform.rotation, Quaternion.LookRotation( ( target.transform.position - transform.position ) ), Time.smoothDeltaTime * 5 ); 
		float dis = Vector3.Distance( target.transform.position, transform.position );
		
		if( dis < 10.0f )
		{
			currentDelay -= 1;
			
			if( currentDelay <= 0 )
			{
				currentDelay = maxDelay;
			}
		}
		else
		{
			// Closes in at a fixed 2 units per second.
			transform.position += ( target.transform.position - transform.position ).normalized * 2 * Time.deltaTime;
		}
	}
	void OnCollisionEnter( Collision collision)
	{
		if( collision.transform.tag == "playerBullet")
		{
			iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.05));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.05, "delay", 0.05));
			enemyHp-=10;
			if( enemyHp <= 0 )
			{
				// Destroy is deferred to the end of the frame, so the position read below is still
				// this enemy's.
				Destroy ( gameObject );
				// ran 81-99 drops item 0, 61-80 drops item 1, 41-60 drops item 2, and 0-40 drops
				// nothing.
				int ran = UnityEngine.Random.Range( 0,100 );
				if(ran > 80)
				{
					GameObject spawnItem = Instantiate( _dropItem[0] ) as GameObject;
					spawnItem.transform.position = gameObject.transform.position;
				}
				else if(ran > 60)
				{
					GameObject spawnItem = Instantiate( _dropItem[1] ) as GameObject;
					spawnItem.transform.position = gameObject.transform.position;
				}
				else if(ran > 40)
				{
					GameObject spawnItem = Instantiate( _dropItem[2] ) as GameObject;
					spawnItem.transform.position = gameObject.transform.position;
				}
			}
		}
	}

}
