/*
 * Drives a touch-fired gun. Start maps EquipMgr.equipNumber to a weapon tier, which sets the
 * magazine size and the delay between shots. Update counts that delay down while time runs at
 * normal scale. Once the delay has run out, TouchButtons fires through FireShot when a new touch
 * lands on the shot button. FireShot plays the arm animation and sound, spawns a short-lived
 * particle, uses one round and launches a bullet rigidbody. OnGUI copies the two counts into
 * labels that Start found by name each time it runs.
 */
using UnityEngine;

public class NormalGunStat : MonoBehaviour {
	// 화면 비율
	float _width;
	float _height;
	
	// 손가락 사격
	public GUITexture _shotBtn;
	public GUITexture _reloadBtn;
	
	// 총알 프리팹 & 총알 발사 위치
	public int currentBulletNum;
	/// <summary>
	/// Static, so every instance shares it; Start sets it per tier and OnGUI shows it as the second
	/// count.
	/// </summary>
	public static int maxBulletNum;
	
	public Rigidbody _playerBullet;
	public Transform _launcherPoint;
	
	// 체력 애니	
	public GameObject skyObj;
	
	// 파티클
	public GameObject _shootParticle;
	
	Animation skyAnimation;
	
	// 효과음
	public AudioClip _shotSound;
	public AudioClip _reloadSound;
	public AudioClip _outOfAmmo;
	
	// 총 애니메이션 움직임
	public GameObject _arm;
	Animation armAction;

	
	// 발사
	private float shotDelay;
	public int bulletSpeed = 100;
	/// <summary>
	/// Kept at 0.3 s when no tier matches in Start.
	/// </summary>
	private float shotDelayTime = 0.3f;
	
	UILabel currentBulletLabel;
	UILabel maxBulletLabel;
	
	private WEAPONTYPE type = WEAPONTYPE.NONE;
	
	// Use this for initialization
	void Start () {
		currentBulletLabel = GameObject.Find("Label(CurrentBullet)").GetComponent<UILabel>();
		maxBulletLabel = GameObject.Find("Label(MaxBullet)").GetComponent<UILabel>();

		// 장착된 무기에 따라서 막타 최대치와 막탄 총탄 수 다르게
		if (EquipMgr.equipNumber == 1)
		{
			type = WEAPONTYPE.NORMAL;
		}
		else if (EquipMgr.equipNumber == 2)
		{
			type = WEAPONTYPE.GOOD;
		}
		else if (EquipMgr.equipNumber == 3)
		{
			type = WEAPONTYPE.GREAT;
		}
		else if (EquipMgr.equipNumber == 4)
		{
			type = WEAPONTYPE.ULTRA;
		}
		else if (EquipMgr.equipNumber == 5) // 골든 노멀 성능
		{
			type = WEAPONTYPE.GOLD_NORMAL;
		}
		else if (EquipMgr.equipNumber == 6) // 골든 굿 성능
		{
			type = WEAPONTYPE.GOLD_GOOD;
		}
		else if (EquipMgr.equipNumber == 7) // 골든 그레이트 성능
		{
			type = WEAPONTYPE.GOLD_GREAT;
		}
		else if (EquipMgr.equipNumber == 8)	// 골든 울트라 성능
		{
			type = WEAPONTYPE.GOLD_ULTRA;
		}
		
		// An equipNumber outside 1..8 leaves type at NONE, so no case runs; maxBulletNum then
		// keeps whatever value it already had and the delay stays 0.3 s.
		switch (type)
		{
		case WEAPONTYPE.NORMAL:
			maxBulletNum = 30;		// 한 총알에 30발
			shotDelayTime = 0.20f;
			break;
			
		case WEAPONTYPE.GOOD:
			maxBulletNum = 25;		// 한 총알에 25발
			shotDelayTime = 0.25f;
			break;
		case WEAPONTYPE.GREAT:
			maxBulletNum = 15;		// 한 총알에 15발
			shotDelayTime = 1.2f;
			break;
		case WEAPONTYPE.ULTRA:
			maxBulletNum = 50;		// 한 총알에 50발
			shotDelayTime = 0.10f;
			break;
		case WEAPONTYPE.GOLD_NORMAL:
			maxBulletNum = 7;		// 한 총알에 7발
			shotDelayTime = 1.4f;
			break;
		case WEAPONTYPE.GOLD_GOOD:
			maxBulletNum = 10;		// 한 총알에 10발
			shotDelayTime = 2.0f;
			break;
		case WEAPONTYPE.GOLD_GREAT:
			maxBulletNum = 15;		// 한 총알에 15발
			shotDelayTime = 0.25f;
			break;
		case WEAPONTYPE.GOLD_ULTRA:
			maxBulletNum = 30;		// 한 총알에 30발
			shotDelayTime = 0.35f;
			break;
		}

		// 화면 가로 세로 얻기
		_width = Screen.width;
		_height = Screen.height;
		
		skyAnimation = skyObj.GetComponent<Animation>();
		
		armAction = _arm.GetComponent<Animation>();
		
		// The magazine starts full, for example 30 rounds for NORMAL.
		currentBulletNum = maxBulletNum;
		
		// The first shot therefore waits a full delay after Start.
		shotDelay = shotDelayTime;
	}
	
	void Update () {
		if (Time.timeScale == 1)
		{
			shotDelay -= Time.deltaTime;
			
			// 총 발사 중일 때
			if (shotDelay < 0)
			{
				TouchButtons();
			}
		}
	}
	
	void TouchButtons()
	{
		if ( Input.touchCount>0 )
		{
			for (int i = 0; i < Input.touchCount; i++ ) 
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					// 발사 버튼을 눌렀을 때
					if ( _shotBtn.HitTest(Input.GetTouch(i).position) && currentBulletNum > 0)
					{
						FireShot();
						// The delay restarts here even when FireShot skips its shot because an arm
						// animation is still playing.
						shotDelay = shotDelayTime;
					}
					else if (_shotBtn.HitTest(Input.GetTouch(i).position) && currentBulletNum == 0 && currentBulletNum == 0)
					{
						if (MenuMgr.isEffectSound)
						{
							audio.PlayOneShot(_outOfAmmo);
						}
					}
					
					// 재장전 버튼을 눌렀을 때
					if ( _reloadBtn.HitTest(Input.GetTouch(i).position))
					{
					}
				}
				
				if ( Input.GetTouch(i).phase == TouchPhase.Ended ) 
				{
				}
			}
		}
	}
	
	// 총알 발사
	public void FireShot()
	{	
		if (currentBulletNum <= 0)
		{
			currentBulletNum = 0;
		}
		
		
		// No shot while arm_reload or arm_fire plays, so the length of arm_fire also limits the
		// fire rate.
		if (armAction.IsPlaying("arm_reload") == false && armAction.IsPlaying("arm_fire") == false)
		{
			if (MenuMgr.isEffectSound)
			{
				audio.PlayOneShot(_shotSound);
			}
			
			armAction.animation.Play("arm_fire");
			armAction["arm_fire"].speed = 3.6f;
			// For equipNumber 5 the animation runs slower, at 3.0 instead of 3.6.
			if (EquipMgr.equipNumber == 5)
			{
				armAction["arm_fire"].speed = 3.0f;
			}
			
			GameObject tParticle = Instantiate(_shootParticle) as GameObject;
			
			// ParticlePoint is looked up by name on every shot; making it the parent lets the
			// particle follow that point.
			tParticle.transform.parent = GameObject.Find("ParticlePoint").transform;
			tParticle.transform.position = GameObject.Find("ParticlePoint").transform.position;
			
			Destroy(tParticle, 0.2f);
			
			currentBulletNum--;
			
			skyAnimation.PlayQueued("walk", QueueMode.CompleteOthers);
			
			// 총알 발사
			Rigidbody tObj = (Rigidbody)Instantiate(_playerBullet);
			tObj.transform.position = _launcherPoint.transform.position;
			// Launcher-local +Z scaled by bulletSpeed is turned into world space, for example 100
			// units per second along the launcher's forward axis.
			tObj.velocity = _launcherPoint.transform.TransformDirection( new Vector3(0, 0, bulletSpeed) );
		}
	}	
	
	void OnGUI ()
	{
		currentBulletLabel.text = currentBulletNum.ToString();
		maxBulletLabel.text = maxBulletNum.ToString();
	}

	private enum WEAPONTYPE
	{
		NONE = -1,
		NORMAL = 0,
		GOOD = 1,
		GREAT = 2,
		ULTRA = 3,
		GOLD_NORMAL = 4,
		GOLD_GOOD = 5,
		GOLD_GREAT = 6,
		GOLD_ULTRA = 7,
	}
}
