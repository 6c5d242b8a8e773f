/*
 * A boss-room enemy that picks one of three grades at random and walks straight along its local
 * forward axis. Bullets damage it, and it removes itself on reaching the dead line or on touching
 * the player; on touching the player it first deals its grade's damage to SKY3 through SkyState.
 */
using UnityEngine;

public class ZombieBossRoomEnemy : MonoBehaviour {
	
	public float moveSpeed = 2.0f;
	public float rotationSpeed = 3.0f;

	public int enemyHp;
	public int enemyDamage;
	
	public float maxDelay = 70.0f;
	public float currentDelay;
	
	private float deltaSpawnTime;
	
	private float enemySpawnTime= 3.0f;
	public bool isLive = true;
	
	public GameObject[] _dropItem;
	public UISprite _uiHPSprite;
	
	private MOBGRADE mobGragd;
	
	private CapsuleCollider enemyCollider;
	
	private Color red = new Color(10.0f, 0, 0, 1.0f);
	
	void Start () {
		
		_uiHPSprite = GameObject.Find("Sprite(HP_bar)").GetComponent<UISprite>();
		
		// With ints, Range(0,3) yields 0, 1 or 2, each about a third of the time. Grade A gives
		// 475 HP and 80 damage, B gives 415 and 60, and C gives 285 and 40.
		int mobRandomGrade = Random.Range(0,3);
		
		if( mobRandomGrade == 0){
			mobGragd = MOBGRADE.A;	
		}
		if( mobRandomGrade == 1){
			mobGragd = MOBGRADE.B;
		}
		if( mobRandomGrade == 2){
			mobGragd = MOBGRADE.C;
		}
		
		switch(mobGragd)
		{
			//슈퍼몹 : Hp, Damage 높고, 붉은색
			case MOBGRADE.A:
				iTween.ColorTo(gameObject,iTween.Hash("r",5, "time",0.05f));
				enemyHp = 475;
				enemyDamage = 80;
				break;
			//브론즈몹 : Hp, Damage 중간, 초록색 
			case MOBGRADE.B:
				iTween.ColorTo(gameObject,iTween.Hash("g",5, "time",0.05f));
				enemyHp = 415;
				enemyDamage = 60;
				break;
			//일반몹 : Hp, Damage 보통
			case MOBGRADE.C:
				enemyHp = 285;
				enemyDamage = 40;
				break;
		}
		
		enemyCollider = GetComponent<CapsuleCollider>();
		
		// With legacy animation layers, the dead clip on layer 4 outranks walk on layer 2, so the
		// death pose wins once it fades in.
		animation["idle"].layer = 1;
		animation["walk"].layer = 2;
		animation["walk"].speed = 1.0f;
		animation["dead"].layer = 4;
		animation["dead"].speed = 0.5f;
	}
	
	void Update () {
	
		if(isLive == true)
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
		transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.transform.tag == "playerBullet" && isLive == true)
		{
			//피격효과 과장 붉음 수준으로 올림
			iTween.ColorTo(gameObject,iTween.Hash("r",20, "time",0.02f));
			iTween.ColorFrom(gameObject,iTween.Hash("r",20, "time",0.02f, "delay",0.02f));
			
			enemyHp -= PlayerBulletScript.bulletDamage;
			
			if(enemyHp <= 0)
			{
				isLive = false;
				DeadEnemy();
			}
		}
		if( collision.transform.tag == "deadLine")
		{
			isLive = false;
			Destroy(gameObject);
		}
		if( collision.transform.tag == "Player" )
		{
			SkyState damageMgr = GameObject.Find("SKY3").GetComponent<SkyState>();
			damageMgr.DamageCalulate(enemyDamage);
			Destroy (gameObject);
		}
	}
	
	/// <summary>
	/// Disabling the collider stops further collision callbacks, so a dying enemy can neither be
	/// hit again nor damage the player during its 3-second death animation.
	/// </summary>
	void DeadEnemy()
	{
		enemyCollider.enabled = false;
		animation.Stop("walk");
		animation.Stop("attack");
		animation.Stop("idle");
		animation.CrossFade("dead");
		Destroy( this.gameObject, 3.0f);
	}

	enum MOBGRADE
	{
		A,B,C
	};


}
