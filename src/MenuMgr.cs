/*
 * Drives the main menu. On wake it hides its popups, and on start it loads the saved aim
 * sensitivity and removes a carried-over MainSound object. Every frame it syncs the camera music
 * and the settings icons with the static sound flags. Those flags and aim_sensitivity are static,
 * so other scenes read the choices made here. The button handlers open or close the settings
 * popup, step and save the sensitivity, or load other scenes while the popup backdrop is hidden.
 */
using UnityEngine;

public class MenuMgr : MonoBehaviour 
{
	public GameObject _charaSoundObj;
	public GameObject _startPopup, _settingPopup;
	public static float aim_sensitivity = 1f;
	public GameObject _removeBtn;
	public GameObject _blackBG;
	public AudioSource camAudioSource;
	public static bool isBgSound = true;
	public static bool isEffectSound = true;
	public UISprite sensitivityBar;

	public GameObject _fbLoginBtn;
	public GameObject _fbLogoutBtn;

	int iPhone_retina_width = 960;
	int iPhone_retina_height = 640;
	int iPhone_retina4Inch_width = 1136;
	int iPhone_retina4Inch_height = 640;
	int iPad_nonRetina_width = 1024;
	int iPad_nonRetina_height = 768;
	int iPad_retina_width = 2048;
	int iPad_retina_height = 1536;
	
	void Awake()
	{
		Screen.SetResolution(iPad_nonRetina_width, iPad_nonRetina_height, true);

		NGUITools.SetActive(_startPopup, false);
		NGUITools.SetActive(_settingPopup, false);
		NGUITools.SetActive(_blackBG, false);
	}

	void Start()
	{
		// The key table is filled before the HasKey and GetFloat calls below, which use the same
		// class.
		EncryptedPlayerPrefs.keys = new string[5];
		EncryptedPlayerPrefs.keys[0] = "PLACEHOLDER_KEY_0";
		EncryptedPlayerPrefs.keys[1] = "PLACEHOLDER_KEY_1";
		EncryptedPlayerPrefs.keys[2] = "PLACEHOLDER_KEY_2";
		EncryptedPlayerPrefs.keys[3] = "PLACEHOLDER_KEY_3";
		EncryptedPlayerPrefs.keys[4] = "PLACEHOLDER_KEY_4";

		// Destroying the persistent MainSound object runs its OnDestroy, which resets its instance
		// count, so the next MainSound to start will play its clip again.
		_charaSoundObj = GameObject.Find("MainSound");
		if(_charaSoundObj != null)
			Destroy(_charaSoundObj);
		
		// With no saved value the sensitivity starts at 0.5, replacing the field's initial value
		// of 1.
		if(!EncryptedPlayerPrefs.HasKey("aimSens"))
		{
			aim_sensitivity = 0.5f;
		}
		else
		{
			aim_sensitivity = EncryptedPlayerPrefs.GetFloat("aimSens");
		}

		// Needs an object named Camera that has an AudioSource in this scene.
		camAudioSource = GameObject.Find("Camera").GetComponent<AudioSource>();
	}

	void Update()
	{
		SoundCheck();

		if(isBgSound)
			this.camAudioSource.enabled = true;
		else
			this.camAudioSource.enabled = false;
	}

	void RemoveADcheck()
	{
		if(!EncryptedPlayerPrefs.HasKey("removeAD"))
			_removeBtn.SetActive(true);
		else
			_removeBtn.SetActive(false);
	}

	void SoundCheck()
	{
		// The two icons are found by name each frame, but only while the settings popup is active.
		if(_settingPopup.activeSelf)
		{
			UISprite bgSoundSprite = GameObject.Find("BGSound").GetComponent<UISprite>();
			UISprite effectSoundSprite = GameObject.Find("EffectSound").GetComponent<UISprite>();

			if(isBgSound)
				bgSoundSprite.spriteName = "soundon_pad";
			else
				bgSoundSprite.spriteName = "soundoff_pad";

			if(isEffectSound)
				effectSoundSprite.spriteName = "soundon_pad";
			else
				effectSoundSprite.spriteName = "soundoff_pad";
		}
	}

	void OnClickPlay()
	{
		// The black backdrop is shown together with the settings popup, so this click does nothing
		// while that popup is open.
		if(!_blackBG.activeSelf)
			Application.LoadLevel("1_characterSelectScene");
	}
	
	void CharacterSelect()
	{
		Application.LoadLevel("1_characterSelectScene");
	}
	
	void GameSetting()
	{
		if(!_blackBG.activeSelf)
		{
			NGUITools.SetActive(_blackBG, true);
			NGUITools.SetActive(_settingPopup, true);
		}
	}

	void BackBtn()
	{
		NGUITools.SetActive(_blackBG, false);
		NGUITools.SetActive(_startPopup, false);
		NGUITools.SetActive(_settingPopup, false);
	}

	void OnClickShop()
	{
		if(!_blackBG.activeSelf)
			Application.LoadLevel("1_itemShopScene");
	}

	void OnClickSlowBtn()
	{
		// Steps by 0.1 and clamps to the range 0 to 1, which is also fillAmount's range. For
		// example, 0.05 becomes -0.05 and is clamped to 0. The value is saved on every press.
		aim_sensitivity -= 0.1f;
		if(aim_sensitivity < 0f)
			aim_sensitivity = 0f;
		
		EncryptedPlayerPrefs.SetFloat("aimSens", aim_sensitivity);
	}

	void OnClickFastBtn()
	{
		aim_sensitivity += 0.1f;
		if(aim_sensitivity > 1f)
			aim_sensitivity = 1f;
		
		EncryptedPlayerPrefs.SetFloat("aimSens", aim_sensitivity);
	}

	void OnGUI()
	{
		// Setting the fill on every GUI pass keeps the bar in step with the slow and fast buttons.
		sensitivityBar.fillAmount = aim_sensitivity;
	}

	void OnOffBgSound()
	{
		// Flips the static flag that MainSound, SurvivalReadyMgr and this class's Update read,
		// then swaps the icon to match.
		if(isBgSound)
		{
			isBgSound = false;
			UISprite bgSoundSprite = GameObject.Find("BGSound").GetComponent<UISprite>();
			bgSoundSprite.spriteName = "soundoff_pad";
		}
		else
		{
			isBgSound = true;
			UISprite bgSoundSprite = GameObject.Find("BGSound").GetComponent<UISprite>();
			bgSoundSprite.spriteName = "soundon_pad";
		}
	}

	void OnOffEffectSound()
	{
		// isEffectSound gates the clear sounds in MissionClearPortal and docItemScript.
		if(isEffectSound)
		{
			isEffectSound = false;
			UISprite effectSoundSprite = GameObject.Find("EffectSound").GetComponent<UISprite>();
			effectSoundSprite.spriteName = "soundoff_pad";
		}
		else
		{
			isEffectSound = true;
			UISprite effectSoundSprite = GameObject.Find("EffectSound").GetComponent<UISprite>();
			effectSoundSprite.spriteName = "soundon_pad";
		}
	}


}
