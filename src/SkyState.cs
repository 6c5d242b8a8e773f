/*
 * Drives the player character for one play session. Start reads the static stage, mode, character
 * and weapon selections to choose background music, set defence and attach the one equipped weapon
 * to the hand pivot. Each Update runs the current state, switches to DEAD when HP or the mission
 * timer runs out, and handles the warning and mute sounds, while OnGUI mirrors HP and butter to
 * the HUD. Collisions with tagged pickups change HP, butter, ammo and mission counters.
 * DamageCalulate and the deadLine tag lower HP and flash the blood overlay, and Dead pauses time
 * and slides in the end panel for the current mode.
 */
using System;
using System.Collections;
using UnityEngine;

public class SkyState : MonoBehaviour
{
	/// <summary>
	/// Set to NONE in Start; Update acts only on WALK and DEAD.
	/// </summary>
	private SkyState.SKYSTATE skyState;

	private Mission mission;
    private SurvivalMission survivMission;
	private GameMenuMgr gameMgr;
    private MagRespawnMgr magRespawnMgr;
    public UISprite _uiHPsprite;
    public GameObject _bloodView;
    public UILabel collectButterLabel;
    private CharacterController skyController;

	private Animation skyAnimation;

	/// <summary>
	/// Kept on a 0–100 scale for the HUD bar, which shows skyHP * 0.01; it can drop below zero from
	/// damage or the deadLine.
	/// </summary>
	public int skyHP = 100;

	private bool isDead;

	private float stateTime;

	/// <summary>
	/// Subtracted from each hit in DamageCalulate; Start overrides it per character.
	/// </summary>
	public int defence = 1;

	public Transform _handPivot;

	public GameObject skyCtrl;

	public GameObject _gameOverPanel;

    public GameObject _survivalEndPopup;
	public GameObject[] _weaponObject;

	public GameObject[] _magSprite;

	private AudioSource _skyCameraAudioSource;

	public AudioClip[] _bgSound;

    public AudioClip _survivSound;

	public AudioClip _warningSound;

	public AudioClip _butterCollectSound;

	public AudioClip _missionItemSound;

	public AudioClip _itemCollectSound;

	public AudioClip _potionCollectSound;

    public AudioClip _magCollectSound;

	public AudioClip _hitSound;

	public AudioClip _deadSound;
    public AudioSource _skyAudioSource;
    public int maxMagNum = 3;

    private enum SKYSTATE
	{
		NONE,
		WALK,
		SHOT,
		RELOAD,
		DEAD
	}

	/// <summary>
	/// Hides every weapon before any Start runs, so none shows until Start re-enables the equipped
	/// one.
	/// </summary>
	void Awake()
    {
        for (int i = 0; i < _weaponObject.Length; i++)
         {
            _weaponObject[i].SetActive(false);
        }
    }

	private void Start()
	{
        // Sets the static keys of EncryptedPlayerPrefs before this class reads through it in
        // SlideSurvivalEndPopup.
        EncryptedPlayerPrefs.keys = new string[]
		{
			"KEY_PLACEHOLDER_1",
			"KEY_PLACEHOLDER_2",
			"KEY_PLACEHOLDER_3",
			"KEY_PLACEHOLDER_4",
			"KEY_PLACEHOLDER_5"
		};
		this._skyCameraAudioSource = GameObject.Find("SkyCamera").GetComponent<AudioSource>();
		this._skyAudioSource = GameObject.Find("SKY3").GetComponent<AudioSource>();
        // The magazine respawn manager is looked up for story stages other than 1 and for survival
        // mode; in story stage 1, magRespawnMgr stays unset.
        if ((LevelSelectMgr.selectStage != 1) && (EquipMgr.isStoryMode == true))
        {
            this.magRespawnMgr = GameObject.Find("__MagSpawn").GetComponent<MagRespawnMgr>();
        }
        else if (EquipMgr.isStoryMode == false)
        {
            this.magRespawnMgr = GameObject.Find("__MagSpawn").GetComponent<MagRespawnMgr>();
        }

        this.skyCtrl = GameObject.Find("Ctrl_Main");
		this.skyCtrl.SetActive(true);
		// With background music on, story stages 1 to 5 play _bgSound[stage - 1] and survival
		// plays _survivSound. A story stage outside 1–5 keeps whatever clip the source already
		// had.
		if (MenuMgr.isBgSound == true)
		{
            if (EquipMgr.isStoryMode == true)
            {
                if (LevelSelectMgr.selectStage == 1)
                {
                    this._skyCameraAudioSource.clip = this._bgSound[0];
                    this._skyCameraAudioSource.Play();
                }
                if (LevelSelectMgr.selectStage == 2)
                {
                    this._skyCameraAudioSource.clip = this._bgSound[1];
                    this._skyCameraAudioSource.Play();
                }
                if (LevelSelectMgr.selectStage == 3)
                {
                    this._skyCameraAudioSource.clip = this._bgSound[2];
                    this._skyCameraAudioSource.Play();
                }
                if (LevelSelectMgr.selectStage == 4)
                {
                    this._skyCameraAudioSource.clip = this._bgSound[3];
                    this._skyCameraAudioSource.Play();
                }
                if (LevelSelectMgr.selectStage == 5)
                {
                    this._skyCameraAudioSource.clip = this._bgSound[4];
                    this._skyCameraAudioSource.Play();
                }
            }
            else
            {
                this._skyCameraAudioSource.clip = this._survivSound;
                this._skyCameraAudioSource.Play();
            }
        }
        else
        {
            // With music off, the same clip is assigned but the camera's AudioSource is disabled
            // rather than played; stage 3, for example, gets _bgSound[2].
            for (int i = 1; i <= this._bgSound.Length; i++)
            {
                if ((EquipMgr.isStoryMode == true) && (LevelSelectMgr.selectStage == i))
                {
                    this._skyCameraAudioSource.clip = this._bgSound[i - 1];
                    this._skyCameraAudioSource.enabled = false;
                }
            }
            if (EquipMgr.isStoryMode == false)
            {
                this._skyCameraAudioSource.clip = this._survivSound;
                this._skyCameraAudioSource.enabled = false;
            }
        }
        // Sets defence per character number 1–10; any other number keeps the inspector value, 1 by
        // default.
        if (CharacterSelectMgr.characterNumber == 1)
		{
            this.defence = 2;
		}
        else if (CharacterSelectMgr.characterNumber == 2)
        {
            this.defence = 3;
        }
        else if (CharacterSelectMgr.characterNumber == 3)
        {
            this.defence = 2;
        }
        else if (CharacterSelectMgr.characterNumber == 4)
        {
            this.defence = 1;
        }
        else if (CharacterSelectMgr.characterNumber == 5)
        {
            this.defence = 3;
        }
        else if (CharacterSelectMgr.characterNumber == 6)
        {
            this.defence = 3;
        }
        else if (CharacterSelectMgr.characterNumber == 7)
        {
            this.defence = 1;
        }
        else if (CharacterSelectMgr.characterNumber == 8)
        {
            this.defence = 6;
        }
        else if (CharacterSelectMgr.characterNumber == 9)
        {
            this.defence = 8;
        }
        else if (CharacterSelectMgr.characterNumber == 10)
        {
            this.defence = 7;
        }
		NGUITools.SetActive (this._bloodView, false);
		this.skyController = base.GetComponent<CharacterController>();
		this.skyAnimation = base.GetComponent<Animation>();
		this.skyState = SkyState.SKYSTATE.NONE;
		this._handPivot = GameObject.Find("handPivot").transform;
		this.mission = GameObject.Find("__Mission").GetComponent<Mission>();
        this.survivMission = GameObject.Find("__Mission").GetComponent<SurvivalMission>();
        this.gameMgr = GameObject.Find("__GameSettings").GetComponent<GameMenuMgr>();
        // equipNumber is 1-based: equipNumber 3 enables _weaponObject[2], parents it to the hand
        // pivot and moves it onto the pivot, while all other entries are hidden. A number outside
        // the array leaves every weapon hidden.
        for (int i = 0; i < this._weaponObject.Length; i++)
        {
			if(EquipMgr.equipNumber == (i + 1))
			{
				this._weaponObject[i].SetActive(true);
				this._weaponObject[i].transform.parent = this._handPivot;
				this._weaponObject[i].transform.position = this._handPivot.transform.position;
			}
			else
			{
				this._weaponObject[i].SetActive(false);
			}
        }
    }

	private void Update()
	{
        // The state switch runs before the HP and timer checks below, so a DEAD set by those
        // checks is acted on in the next Update.
        switch (this.skyState)
        {
            case SkyState.SKYSTATE.WALK:
                this.Walk();
                break;
            case SkyState.SKYSTATE.DEAD:
                this.Dead();
                break;
        }

        if (this.skyHP <= 0)
        {
            this.skyState = SkyState.SKYSTATE.DEAD;
        }
        if (EquipMgr.isStoryMode == true)
        {
            if (this.mission.timeLeft <= 0)
            {
                this.skyState = SkyState.SKYSTATE.DEAD;
            }
        }
        else
        {
            if (this.survivMission.timeLeft <= 0)
            {
                this.skyState = SkyState.SKYSTATE.DEAD;
            }
        }
        // In story mode with effects on, the warning clip restarts at 0.4 volume whenever it is
        // not playing and under 20 seconds remain; once the mission is cleared, the same Update
        // stops it again.
        if ((MenuMgr.isEffectSound == true) && (EquipMgr.isStoryMode == true))
        {
            if ((this.mission.timeLeft < 20) && (this._skyAudioSource.isPlaying == false))
            {
                this._skyAudioSource.clip = this._warningSound;
                this._skyAudioSource.volume = 0.4f;
                this._skyAudioSource.Play();
            }
            if (this.mission.isMissionClear == true)
            {
                this._skyAudioSource.Stop();
            }
        }
        else if (MenuMgr.isEffectSound == false)
        {
            this._skyAudioSource.Stop();
        }
        // When music is on, clearing the mission silences it by disabling the camera's
        // AudioSource.
        if ((MenuMgr.isBgSound == true) && (this.mission.isMissionClear == true))
        {
            this._skyCameraAudioSource.enabled = false;
        }
    }

	/// <summary>
	/// Pushes the butter text and HP fill to the HUD on every GUI event; 75 HP gives a fill of
	/// 0.75.
	/// </summary>
	void OnGUI()
	{
        this.collectButterLabel.text = ButterCoin.Instance().ShowGetButter();
		this._uiHPsprite.fillAmount = this.skyHP * 0.01f;
    }

	public void Walk()
	{
		base.animation.Play("walk");
		base.animation.PlayQueued(string.Empty);
	}

	/// <summary>
	/// Dispatches on the tag of the object hit. The tag tests are independent ifs checked in order,
	/// and each pickup plays its sound only when effect sounds are on.
	/// </summary>
	private void OnCollisionEnter(Collision collision)
	{
		if (collision.transform.tag == "lifeItem")
		{
            if(MenuMgr.isEffectSound == true)
			{
				base.audio.PlayOneShot(_potionCollectSound);
			}
			// HP rises by 20 and the bar is set before clamping, so 90 HP becomes 110 with a 1.1
			// fill, then 100; the next OnGUI redraws the fill from the clamped value.
			this.skyHP += 20;
            this._uiHPsprite.fillAmount = this.skyHP * 0.01f;
            if (this.skyHP >= 100)
            {
                this.skyHP = 100;
            }
			this.gameMgr.SendMessage("TweenGreenAlert");
			this.gameMgr._greenAlertLabel.text = "Potion";
		}
		if (collision.transform.tag == "butter")
		{
            if(MenuMgr.isEffectSound == true)
			{
				base.audio.PlayOneShot(_butterCollectSound);
			}
			// Random.Range with ints excludes the upper bound, so this picks 1, 2 or 3 evenly.
			// Case 2 gives +2 with chance 1/3, and case 3 gives +3 with chance 1/5 (Range(1, 6) is
			// 1–5). Overall, +2 has chance 1/9, +3 has 1/15 and +1 has 37/45.
			int collectButter = UnityEngine.Random.Range(1, 4);
			switch(collectButter)
			{
				case 1:
					ButterCoin.Instance().butter += 1;
					this.gameMgr._greenAlertLabel.text = "Butter +1";
					break;
				case 2:
					int rareButterNum1 = UnityEngine.Random.Range(1, 4);
					if(rareButterNum1 == 2)
					{
						ButterCoin.Instance().butter += 2;
						this.gameMgr._greenAlertLabel.text = "Butter +2";
					}
					else
					{
						ButterCoin.Instance().butter += 1;
						this.gameMgr._greenAlertLabel.text = "Butter +1";
					}
					break;
				case 3:
					int rareButterNum2 = UnityEngine.Random.Range(1, 6);
					if(rareButterNum2 == 2)
					{
						ButterCoin.Instance().butter += 3;
						this.gameMgr._greenAlertLabel.text = "Butter +3";
					}
					else
					{
						ButterCoin.Instance().butter += 1;
						this.gameMgr._greenAlertLabel.text = "Butter +1";
					}
					break;
			}
			this.gameMgr.SendMessage("TweenGreenAlert");
		}
		if (collision.transform.tag == "pic")
		{
            if(MenuMgr.isEffectSound == true)
			{
				base.audio.PlayOneShot(_missionItemSound);
			}
			// Evidence, map and key pickups each bump their own counter on the Mission component
			// found by name and ask it to show its mission message.
			GameObject.Find("__Mission").GetComponent<Mission>().currentPic++;
			GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionMsg");
			this.gameMgr.SendMessage("TweenGreenAlert");
			this.gameMgr._greenAlertLabel.text = "Evidence";
		}
		if (collision.transform.tag == "map")
		{
            if (MenuMgr.isEffectSound == true)
			{
				base.audio.PlayOneShot(_missionItemSound);
			}
			GameObject.Find("__Mission").GetComponent<Mission>().currentMap++;
			GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionMsg");
			this.gameMgr.SendMessage("TweenGreenAlert");
			this.gameMgr._greenAlertLabel.text = "Map";
		}
		if (collision.transform.tag == "key")
		{
            if (MenuMgr.isEffectSound == true)
			{
				base.audio.PlayOneShot(_missionItemSound);
			}
			GameObject.Find("__Mission").GetComponent<Mission>().currentKey++;
			GameObject.Find("__Mission").GetComponent<Mission>().SendMessage("TweenMissionMsg");
			this.gameMgr.SendMessage("TweenGreenAlert");
			this.gameMgr._greenAlertLabel.text = "Key";
		}
		if (collision.transform.tag == "mag")
		{
            if(MenuMgr.isEffectSound == true)
			{
				base.audio.PlayOneShot(_magCollectSound);
			}
			// Adds ammo to the equipped weapon, found by its scene name: for example, equipNumber
			// 1 adds 40 to bGun1's maxBullet. An equipNumber outside 1–8 adds nothing.
			if (EquipMgr.equipNumber == 1)
			{
                GameObject.Find("bGun1").GetComponent<GunScript>().maxBullet += 40;
            }
            if (EquipMgr.equipNumber == 2)
            {
                GameObject.Find("bGun2").GetComponent<GunScript>().maxBullet += 30;
            }
            if (EquipMgr.equipNumber == 3)
            {
                GameObject.Find("bGun3").GetComponent<GunScript>().maxBullet += 20;
            }
            if (EquipMgr.equipNumber == 4)
            {
                GameObject.Find("bGun4").GetComponent<GunScript>().maxBullet += 30;
            }
            if (EquipMgr.equipNumber == 5)
            {
                GameObject.Find("mbGun1").GetComponent<GunScript>().maxBullet += 10;
            }
            if (EquipMgr.equipNumber == 6)
            {
                GameObject.Find("mbGun2").GetComponent<GunScript>().maxBullet += 10;
            }
            if (EquipMgr.equipNumber == 7)
            {
                GameObject.Find("mbGun3").GetComponent<GunScript>().maxBullet += 40;
            }
            if (EquipMgr.equipNumber == 8)
            {
                GameObject.Find("mbGun4").GetComponent<GunScript>().maxBullet += 30;
            }
            this.gameMgr.SendMessage("TweenGreenAlert");
            this.gameMgr._greenAlertLabel.text = "Magazine";

            // Only in story stage 1 do picked-up magazines also count toward the mission's
            // currentMissionMag.
            if ((LevelSelectMgr.selectStage == 1) && (EquipMgr.isStoryMode == true))
            {
                this.mission.currentMissionMag++;
                this.mission.SendMessage("TweenMissionMsg");
            }
		}
        if (collision.transform.tag == "dropMag")
        {
            // Each dropped magazine collected decrements currentRespawnNum on the respawn manager
            // found in Start.
            this.magRespawnMgr.currentRespawnNum--;

            if (MenuMgr.isEffectSound == true)
            {
                base.audio.PlayOneShot(_magCollectSound);
            }
            // Uses the same per-weapon amounts as the mag pickup, except equipNumber 7, which gets
            // 15 here against 40 there.
            if (EquipMgr.equipNumber == 1)
            {
                GameObject.Find("bGun1").GetComponent<GunScript>().maxBullet += 40;
            }
            if (EquipMgr.equipNumber == 2)
            {
                GameObject.Find("bGun2").GetComponent<GunScript>().maxBullet += 30;
            }
            if (EquipMgr.equipNumber == 3)
            {
                GameObject.Find("bGun3").GetComponent<GunScript>().maxBullet += 20;
            }
            if (EquipMgr.equipNumber == 4)
            {
                GameObject.Find("bGun4").GetComponent<GunScript>().maxBullet += 30;
            }
            if (EquipMgr.equipNumber == 5)
            {
                GameObject.Find("mbGun1").GetComponent<GunScript>().maxBullet += 10;
            }
            if (EquipMgr.equipNumber == 6)
            {
                GameObject.Find("mbGun2").GetComponent<GunScript>().maxBullet += 10;
            }
            if (EquipMgr.equipNumber == 7)
            {
                GameObject.Find("mbGun3").GetComponent<GunScript>().maxBullet += 15;
            }
            if (EquipMgr.equipNumber == 8)
            {
                GameObject.Find("mbGun4").GetComponent<GunScript>().maxBullet += 30;
            }
            this.gameMgr.SendMessage("TweenGreenAlert");
            this.gameMgr._greenAlertLabel.text = "Magazine";
        }
        // Majestic butter goes only to the mission counter and shows no green alert.
        if (collision.transform.tag == "majesticButter")
		{
            if(MenuMgr.isEffectSound == true)
			{
				base.audio.PlayOneShot(_missionItemSound);
			}
			this.mission.majesticButter++;
			this.mission.SendMessage("TweenMissionMsg");
		}
        // The deadLine forces DEAD and removes 500 HP, so even full HP ends at -400, and
        // bloodTween then also plays the death sound.
        if (collision.transform.tag == "deadLine")
        {
            this.skyState = SkyState.SKYSTATE.DEAD;
            this.skyHP -= 500;
            StartCoroutine(this.bloodTween());
        }
	}

	/// <summary>
	/// Damage is reduced by defence and never heals: a hit of 10 with defence 3 removes 7, while a
	/// hit of 2 removes 0.
	/// </summary>
	public void DamageCalulate(int hitDamage)
	{
		this.skyHP = this.skyHP - Mathf.Max(0, hitDamage - this.defence);
        NGUITools.SetActive (this._bloodView, true);
		StartCoroutine (bloodTween ());
	}

	/// <summary>
	/// Plays the hit sound, plus the death sound when HP is at or below zero. It then fades the
	/// blood overlay to full alpha over 0.1 s, holds for 0.3 s and fades it out over 0.3 s.
	/// </summary>
	public IEnumerator bloodTween()
	{
        if (MenuMgr.isEffectSound == true)
		{
			base.audio.PlayOneShot(_hitSound);
		}
		if (skyHP <= 0)
        {
            if(MenuMgr.isEffectSound == true)
			{
				base.audio.PlayOneShot(_deadSound);
			}
		}
		TweenAlpha.Begin (this._bloodView, 0.1f, 1f);
		yield return new WaitForSeconds (0.3f);
		TweenAlpha.Begin (this._bloodView, 0.3f, 0f);
    }

    /// <summary>
    /// 사망했을 때 처리하는 함수
    /// </summary>
    public void Dead()
    {
        // Picks the end screen by mode, then freezes game time by setting timeScale to 0.
        if (EquipMgr.isStoryMode == true)
        {
            this.StartCoroutine(this.SlideGameoverPanel());
        }
        else
        {
            this.StartCoroutine(this.SlideSurvivalEndPopup());
        }
        Time.timeScale = 0.0f;
    }

	private IEnumerator SlideGameoverPanel()
	{
		// Slides the game-over panel to position (0, 0, 0) over 0.3 s.
		TweenPosition.Begin(this._gameOverPanel, 0.3f, new Vector3(0f, 0f, 0f));
		yield return null;
	}

    private IEnumerator SlideSurvivalEndPopup()
    {
        // Reads BestTotalKill through EncryptedPlayerPrefs, then slides the survival end popup to
        // (0, 0, 0) over 0.3 s.
        int bestScore = EncryptedPlayerPrefs.GetInt("BestTotalKill");
        TweenPosition.Begin(this._survivalEndPopup, 0.3f, new Vector3(0f, 0f, 0f));
        yield return null;
    }
}
