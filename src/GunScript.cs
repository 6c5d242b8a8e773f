using UnityEngine;
using System.Collections;

/// <summary>
/// Fires and reloads the equipped gun from on-screen touch buttons, and tracks magazine and reserve
/// counts.
/// </summary>
public class GunScript : MonoBehaviour {
	// 애니
	SkyState		sky;
	
	// 화면 비율
	float _width;
	float _height;

	// 손가락 사격
	public GUITexture _shotBtn;
	public GUITexture _reloadBtn;

	// 총알 프리팹 & 총알 발사 위치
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

	// 총알 수
	public int currentBulletNum;
	/// <summary>
	/// Magazine size. It is static, so every instance shares it and the last Start to run sets it.
	/// </summary>
	public static int gunsMaxBullet;
	public int maxBullet;
	/// <summary>
	/// Reserve cap for this gun. Update pulls maxBullet back down to it.
	/// </summary>
	public int staticMaxBullet;

	// 발사
	private float shotDelay;
	public int bulletSpeed = 100;

	private float shotDelayTime = 0.3f;

	private bool isFireing;

	UILabel currentBulletLabel;
	UILabel maxBulletLabel;

	// 무기 타입
	private WEAPONTYPE type = WEAPONTYPE.NONE;

	// Use this for initialization
	void Start () {
		isFireing = false;
		
		currentBulletLabel = GameObject.Find("Label(CurrentBullet)").GetComponent<UILabel>();
		maxBulletLabel = GameObject.Find("Label(MaxBullet)").GetComponent<UILabel>();

		sky = GameObject.Find("SKY3").GetComponent<SkyState>();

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

		// For an equipNumber outside 1 to 8, type stays NONE, no case runs, and shotDelayTime
		// keeps 0.3.
		switch (type)
		{
		case WEAPONTYPE.NORMAL:
			gunsMaxBullet = 30;		// 한 총알에 30발
			maxBullet = 120;
			staticMaxBullet = 120;
			shotDelayTime = 0.20f;
			break;

		case WEAPONTYPE.GOOD:
			gunsMaxBullet = 25;		// 한 총알에 25발
			maxBullet = 90;
			staticMaxBullet = 90;
			shotDelayTime = 0.25f;
			break;
		case WEAPONTYPE.GREAT:
			gunsMaxBullet = 15;		// 한 총알에 15발
			maxBullet = 45;
			staticMaxBullet = 45;
			shotDelayTime = 0.8f;
			break;
		case WEAPONTYPE.ULTRA:
			gunsMaxBullet = 50;		// 한 총알에 50발
			maxBullet = 100;
			staticMaxBullet = 100;
			shotDelayTime = 0.10f;
			break;
		case WEAPONTYPE.GOLD_NORMAL:
			gunsMaxBullet = 7;		// 한 총알에 7발
			maxBullet = 35;
			staticMaxBullet = 35;
			shotDelayTime = 1.0f;
			break;
		case WEAPONTYPE.GOLD_GOOD:
			gunsMaxBullet = 10;		// 한 총알에 10발
			maxBullet = 30;
			staticMaxBullet = 30;
			shotDelayTime = 2.0f;
			break;
		case WEAPONTYPE.GOLD_GREAT:
			gunsMaxBullet = 30;		// 한 총알에 30발
			maxBullet = 120;
			staticMaxBullet = 120;
			shotDelayTime = 0.25f;
			break;
		case WEAPONTYPE.GOLD_ULTRA:
			gunsMaxBullet = 30;		// 한 총알에 30발
			maxBullet = 90;
			staticMaxBullet = 90;
			shotDelayTime = 0.35f;
			break;
		}

		// 화면 가로 세로 얻기
		_width = Screen.width;
		_height = Screen.height;

		skyAnimation = skyObj.GetComponent<Animation>();

		armAction = _arm.GetComponent<Animation>();

		// 스토리 모드
		if (LevelSelectMgr.selectStage == 1 && EquipMgr.isStoryMode)
		{
			// The first story stage starts with no ammo at all. Reload stays blocked until
			// maxBullet rises above 0.
			currentBulletNum = 0;
			maxBullet = 0;
		}
		else
		{	
			currentBulletNum = gunsMaxBullet;
		}
		
		shotDelay = shotDelayTime;
	}
	
	void Update () {
		// Firing and reloading both stop whenever timeScale is anything but 1, such as a pause at
		// 0.
		if (Time.timeScale == 1)
		{
			// Runs per rendered frame, so a touch's first frame is always seen; only firing
			// waits for the delay.
			shotDelay -= Time.deltaTime;
			
			// 총 발사 중일 때
			TouchButtons();
		}

		if (maxBullet >= staticMaxBullet)
		{
			maxBullet = staticMaxBullet;
		}
	}

	void TouchButtons()
	{
		if ( Input.touchCount>0 )
		{
			for (int i = 0; i < Input.touchCount; i++ ) 
			{
				// 발사 버튼을 눌렀을 때
				if ( shotDelay < 0 && _shotBtn.HitTest(Input.GetTouch(i).position) && currentBulletNum > 0)
				{
					// Holding the fire button keeps firing, once per shotDelayTime: 0.20 s allows
					// up to 5 shots a second.
					FireShot();
					// Reset even when FireShot skipped the shot because an animation was playing.
					shotDelay = shotDelayTime;
				}
				else if (_shotBtn.HitTest(Input.GetTouch(i).position) && currentBulletNum == 0 && currentBulletNum == 0)
				{
					if (MenuMgr.isEffectSound)
					{
						// Only on the first frame of a touch, so holding the button does not
						// repeat the empty sound.
						if (Input.GetTouch(i).phase == TouchPhase.Began)
						{
							audio.PlayOneShot(_outOfAmmo);
						}
					}
				}

				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					// 재장전 버튼을 눌렀을 때
					if ( _reloadBtn.HitTest(Input.GetTouch(i).position) && maxBullet > 0)
					{
						// Reload starts only on a fresh touch and only with reserve left.
						StartCoroutine("Reload");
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
		

		// No shot while the reload or fire clip plays. The fire clip at speed 3.6 also caps the
		// rate.
		if (armAction.IsPlaying("arm_reload") == false && armAction.IsPlaying("arm_fire") == false)
		{
			if (MenuMgr.isEffectSound)
			{
				audio.PlayOneShot(_shotSound);
			}

			armAction.animation.Play("arm_fire");
			armAction["arm_fire"].speed = 3.6f;
			
			GameObject tParticle = Instantiate(_shootParticle) as GameObject;
			
			// Needs a scene object named ParticlePoint, looked up on every shot.
			tParticle.transform.parent = GameObject.Find("ParticlePoint").transform;
			tParticle.transform.position = GameObject.Find("ParticlePoint").transform.position;
			
			Destroy(tParticle, 0.2f);
			
			currentBulletNum--;
			
			skyAnimation.PlayQueued("walk", QueueMode.CompleteOthers);
			
			// 총알 발사
			Rigidbody tObj = (Rigidbody)Instantiate(_playerBullet);
			tObj.transform.position = _launcherPoint.transform.position;
			// The bullet travels along the launcher's local forward axis at bulletSpeed units per
			// second.
			tObj.velocity = _launcherPoint.transform.TransformDirection( new Vector3(0, 0, bulletSpeed) );
		}
	}	

	void OnGUI ()
	{
		currentBulletLabel.text = currentBulletNum.ToString();
		maxBulletLabel.text = maxBullet.ToString();
	}

	// 총 재장전
	public IEnumerator Reload()
	{
		// With a full magazine, nothing happens: no sound, no ammo change, no animation.
		if (currentBulletNum != gunsMaxBullet)	// 꽉차 있지 않으면
		{
			if (MenuMgr.isEffectSound)
			{
				audio.PlayOneShot(_reloadSound);
			}

			// Tops up the magazine from the reserve. A 30-round magazine with 12 left and 120 in
			// reserve moves 18, giving 30 and 102. With only 10 in reserve it moves 10, giving 22
			// and 0.
			int reloadBulletNum = gunsMaxBullet - currentBulletNum;

			if (maxBullet < gunsMaxBullet)
			{
				reloadBulletNum = gunsMaxBullet - currentBulletNum;
			}

			if (maxBullet < gunsMaxBullet - currentBulletNum)
			{
				reloadBulletNum = maxBullet;
			}

			currentBulletNum += reloadBulletNum;
			maxBullet = maxBullet - reloadBulletNum;

			if (maxBullet <= 0)
			{
				maxBullet = 0;
			}

			armAction.animation.Play("arm_reload");	// 애니메이션 재생
			skyAnimation.PlayQueued("walk", QueueMode.CompleteOthers);

			// 예약 재생 끝날 때까지 기다리기
			while(armAction.isPlaying)
			{
				// Polls once per frame until no clip on the arm is playing.
				yield return new WaitForEndOfFrame();
			}

			armAction.Stop("arm_reload");
		}
	}

	/// <summary>
	/// Each value is EquipMgr.equipNumber minus one. NONE marks an unmapped number.
	/// </summary>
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
