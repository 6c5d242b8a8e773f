/*
 * An enemy that chases the object named Player and subtracts directly from its
 * playerScript.currentHealth on a frame countdown. It dies after a fixed amount of damage per
 * bullet and may then drop one of three items.
 */
using UnityEngine;

public class normalEnemy : MonoBehaviour {
	public GameObject wayPoint0;
	public GameObject wayPoint1;
	
	public float moveSpeed = 3.0f;
	public float rotationSpeed = 3.0f;

	public int enemyHp = 40;
	public int enemyDamage;
	
	private bool isWayPoint;
	private bool isSearch = true;
	
	public GameObject target;
	
	public float maxDelay = 70.0f;
	public float currentDelay;
	
	private float deltaSpawnTime;
	
	private float enemySpawnTime= 3.0f;
	public bool isLive = true;
	
	public GameObject[] _dropItem;
	
	void Start () {
		target = GameObject.Find("Player");
		
		animation["idle"].layer = 1;
		animation["walk"].layer = 2;
		animation["attack"].layer = 3;
		animation["dead"].layer = 4;
		animation["dead"].speed = 0.5f;
	}
	
	void Update () {
	
		// Frozen whenever timeScale is not exactly 1, so a pause stops its attacks too.
		if(isLive == true && Time.timeScale == 1.0f)
		{
			TargetAttack();
		}
	}
	
	public void TargetAttack()
	{
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (target.transform.position - transform.position), Time.smoothDeltaTime * 5.0f);
		
		float distance = Vector3.Distance(target.transform.position,transform.position);
		
		
		// Within 1.2 units the countdown drops by one per frame. At 0 or below it plays attack,
		// resets to maxDelay and subtracts enemyDamage without checking the animation.
		if( distance < 1.2 )
		{
			currentDelay--;
			
			if(currentDelay <= 0.0f)
			{
				animation.CrossFade("attack");
				currentDelay = maxDelay;
				GameObject.Find("Player").GetComponent<playerScript>().currentHealth -= enemyDamage;
			}
		}
		else
		{
			animation.CrossFade("walk");
			// Chase speed is fixed at 2 units per second.
			transform.position += ( target.transform.position - transform.position ).normalized * 2.0f *Time.deltaTime;			
		}
	}


	void OnCollisionEnter(Collision collision)
	{
		if(collision.transform.tag == "playerBullet" && isLive == true)
		{
			//피격효과 과장 붉음 수준으로 올림
			iTween.ColorTo(gameObject,iTween.Hash("r",20, "time",0.05f));
			iTween.ColorFrom(gameObject,iTween.Hash("r",20, "time",0.05f, "delay",0.05f));
			// Each bullet removes a fixed 10, so the default 40 HP dies on the fourth hit.
			enemyHp -= 10;
			
			if(enemyHp <= 0)
			{
				isLive = false;
				DeadEnemy();
			
				// The roll gives 0 to 99. Values 81–99 (19%) drop item 0 one unit up, 41–80 (40%)
				// drop item 1, 21–40 (20%) drop item 2, and 0–20 drop nothing.
				int dropItemRatio = Random.Range(0, 100);
			
				if(dropItemRatio > 80)
				{
					GameObject DropItem = Instantiate(_dropItem[0]) as GameObject;
					DropItem.transform.position = new Vector3(transform.position.x, 
												  1f , 
												  transform.position.z);
				}
				else if(dropItemRatio > 40)
				{
					GameObject DropItem = Instantiate(_dropItem[1]) as GameObject;
					DropItem.transform.position = new Vector3(transform.position.x, 
												  0.5f , 
												  transform.position.z);
				}
				else if(dropItemRatio > 20)
				{
					GameObject DropItem = Instantiate(_dropItem[2]) as GameObject;
					DropItem.transform.position = new Vector3(transform.position.x, 
												  0.5f , 
												  transform.position.z);
				}
			}
		}
	}
	
	/// <summary>
	/// Leaves the collider enabled; with isLive false, further bullet handling and Update movement
	/// already stop during the 3-second death animation.
	/// </summary>
	void DeadEnemy()
	{
		animation.Stop("walk");
		animation.Stop("attack");
		animation.Stop("idle");
		animation.CrossFade("dead");
		Destroy( this.gameObject, 3.0f);
	}
}
