/*
 * Mob that walks straight along its own forward axis, with a random grade chosen at Start that
 * sets its HP, contact damage and tint. Player bullets wear HP down to a three-second death
 * animation. Touching a deadLine object removes it at once. Touching the Player damages the
 * SkyState on "SKY3" and then removes the mob.
 */
using UnityEngine;

public class FanBossRoomEnemy : MonoBehaviour {

	public float moveSpeed = 2;
	public float rotationSpeed = 3;

	public float currentDelay = 0;
	float deltaSpawnTime = 0;
	public float maxDelay = 70f;
	float enemySpawnTime  = 3f;

	enum MOBGRADE
	{
		A,
		B,
		C
	}

	MOBGRADE mobGragd;
	int enemyHp;
	int enemyDamage;
	
	public GameObject[] _dropItem;

	Color red = new Color( 10, 0 ,0 , 1);
	
	public UISprite _uiHPSprite;
	CapsuleCollider enemyCollider;
	// Use this for initialization
	void Start () 
	{
		_uiHPSprite = GameObject.Find( "Sprite(HP_bar)" ).GetComponent<UISprite>();
		// Int Range excludes 3, so the roll is 0, 1 or 2, mapping to grades A, B and C with
		// roughly equal odds.
		int ran = Random.Range( 0, 3);
		if( ran == 0 )
		{
			mobGragd  = MOBGRADE.A;
		}
		if( ran == 1 )
		{
			mobGragd  = MOBGRADE.B;
		}
		if( ran == 2 )
		{
			mobGragd  = MOBGRADE.C;
		}
		switch( mobGragd  )
		{
		case MOBGRADE.A:
			// red mob
			iTween.ColorTo(gameObject, iTween.Hash("r", 5, "time", 0.05));
			enemyHp = 390;
			enemyDamage = 80;
			break;
		case MOBGRADE.B:
			// green mob
			iTween.ColorTo(gameObject, iTween.Hash("g", 5, "time", 0.05));
			enemyHp = 330;
			enemyDamage  = 60;
			break;
		case MOBGRADE.C:
			enemyHp = 200;
			enemyDamage = 40;
			break;
		}

		enemyCollider = GetComponent<CapsuleCollider>();
		animation["idle"].layer = 1;
		animation["walk"].layer  =2;
		animation["walk"].speed = 1.0f;
		animation["dead"].layer  = 4;
		animation["dead"].speed  = 0.5f;

	}

	public bool isLive = true;
	// Update is called once per frame
	void Update ()
	{
		// Dead mobs stand still until the timed Destroy in DeadEnemy removes them.
		if( isLive )
		{
			FrontMove();
		}
		else
		{

		}
	}

	void FrontMove()
	{
		animation.Play("walk");
		// Moves along local forward at moveSpeed units per second and never steers.
		transform.Translate( Vector3.forward * moveSpeed * Time.deltaTime );
	}

	void OnCollisionEnter( Collision collision)
	{
		if( collision.transform.tag == "playerBullet" && isLive )
		{
			iTween.ColorTo(gameObject, iTween.Hash("r", 20, "time", 0.02));
			iTween.ColorFrom(gameObject, iTween.Hash("r", 20, "time", 0.02, "delay", 0.02));
			enemyHp-=PlayerBulletScript.bulletDamage;
			if( enemyHp <= 0 )
			{
				isLive  = false;
				DeadEnemy();
			}
		}

		if( collision.transform.tag == "deadLine" )
		{
			isLive = false;
			Destroy( gameObject );
		}

		// Contact costs the grade's damage once, since the mob is destroyed right after.
		if( collision.transform.tag == "Player" )
		{
			SkyState skyState = GameObject.Find( "SKY3").GetComponent<SkyState>();
			skyState.DamageCalulate( enemyDamage  );

			Destroy( gameObject );
		}
	}

	void DeadEnemy()
	{
		// Disabling the collider stops further bullet, deadLine and Player contacts during the
		// death animation.
		enemyCollider.enabled = false;
		animation.Stop("walk");
		animation.Stop("attack");
		animation.Stop("idle");
		animation.CrossFade("dead");
		Destroy( gameObject, 3 );
	}
}
