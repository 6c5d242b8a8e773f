/*
 * Drives the in-game pause menu, settings panel and alert banners. Start restores aim sensitivity,
 * looks up scene objects by name and clears any pause left in Time.timeScale. The button handlers
 * pause by setting timeScale to 0, open confirmation popups and load other scenes. The settings,
 * main and restart popups block each other through the same three activeSelf checks. Sound and
 * sensitivity values live in static MenuMgr fields, and sensitivity is also saved under aimSens.
 */
using UnityEngine;
using System.Collections;

public class GameMenuMgr : MonoBehaviour
{
	public GameObject _blackBG, _menuPanel, _settingPanel, _greenAlertPanel, _redAlertPanel;
	public UILabel _greenAlertLabel, _redAlertLabel;
	public GameObject _mainBtnCautionPopup, _restartBtnCautionPopup;
	
	/// <summary>
	/// Its fill amount mirrors aim_sensitivity on every OnGUI call, so both stay in the 0 to 1
	/// range.
	/// </summary>
	UISprite sensitivityBar;
	
	Mission mission;
	reSpawnEnemyMgr respawnEnemyMgr;
	public GameObject _missionPopup;
	
	public AudioSource skyCameraAudio;			// back ground sound
	public AudioClip audio_bg2;
	
	#region Default Function
	void Start ()
	{
		GameCenterManager.submitAchievement(0, "Start Game");
		
		EncryptedPlayerPrefs.keys =  new string[]{"KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3","KEY_PLACEHOLDER_4","KEY_PLACEHOLDER_5"};

		
		// With no saved value, sensitivity starts at 0.5, the middle of the 0 to 1 range that the
		// slow and fast buttons clamp to.
		if(!EncryptedPlayerPrefs.HasKey("aimSens"))
			MenuMgr.aim_sensitivity = 0.5f;
		else MenuMgr.aim_sensitivity = EncryptedPlayerPrefs.GetFloat("aimSens");
		
		skyCameraAudio = GameObject.Find("SkyCamera").GetComponent<AudioSource>();
		skyCameraAudio.clip = audio_bg2;
		sensitivityBar = GameObject.Find("Sprite(Sensi_bar)").GetComponent<UISprite>();
		mission = GameObject.Find("__Mission").GetComponent<Mission>();
		// respawnEnemyMgr is looked up only outside story mode; OnBragClicked reads its totalKill.
		if(!EquipMgr.isStoryMode)
			respawnEnemyMgr = GameObject.Find("__RespawnEnemy").GetComponent<reSpawnEnemyMgr>();
		// timeScale is global and survives scene loads, and pausing sets it to 0, so it is
		// restored to normal speed here.
		Time.timeScale = 1f;
		
		NGUITools.SetActive(_blackBG, false);
		NGUITools.SetActive(_menuPanel, false);
		NGUITools.SetActive(_settingPanel, false);
		
		// Both banners are parked at y -420; the tween coroutines raise them to -360 and return
		// them here.
		_greenAlertPanel.transform.position = new Vector3(0, -420, 0);
		_redAlertPanel.transform.position = new Vector3(0, -420, 0);
	}
	
	void Update()
	{
		SoundCheck();
	}
	
	void SoundCheck()
	{
		// Runs every frame while settings are open. It syncs both sound sprites and is what
		// actually enables or disables the background AudioSource after OnOffBgSound flips the
		// flag.
		if(_settingPanel.activeSelf)
		{
			UISprite _bgSound = GameObject.Find("BGSound").GetComponent<UISprite>();
			UISprite _effectSound = GameObject.Find("EffectSound").GetComponent<UISprite>();
			
			if(MenuMgr.isBgSound)
			{
				_bgSound.spriteName = "soundon_pad";
				skyCameraAudio.enabled = true;
			}
			else
			{
				_bgSound.spriteName = "soundoff_pad";
				skyCameraAudio.enabled = false;
			}
			
			if(MenuMgr.isEffectSound)	_effectSound.spriteName = "soundon_pad";
			else _effectSound.spriteName = "soundoff_pad";
		}
	}
	#endregion
	
	// bragging
	void FacebookPost(){
		FB.Feed(
			linkCaption: "",
			link: "http://store.example/sample-developer",
			linkName: "Skycraft 3D",
			linkDescription: "Do you like Minecraft, Survivalcraft or Blockheads? You must try this new game! The Best Pixel Style FPS game is out here for Free! Get your copy now and get your Majestic Butter back! ",
			picture: "http://game-site.example/images/1p.png"
		);
	}
	void OnBragClicked(){
		// For a totalKill of 12, the caption reads "My Survival Score: 12 Kill".
		string bragtext = "My Survival Score: "+respawnEnemyMgr.totalKill+ " Kill";
		FB.Feed(
			linkCaption: bragtext,
			link: "http://store.example/sample-developer",
			linkName: "Skycraft 3D",
			linkDescription: "Do you like Minecraft, Survivalcraft or Blockheads? You must try this new game! The Best Pixel Style FPS game is out here for Free! Get your copy now and get your Majestic Butter back! ",
			picture: "http://game-site.example/images/1p.png"
		);
	}
	
	#region Button Function
	void OnClickPause()
	{
		// Pausing is ignored once the mission is cleared. The timeScale check means a second press
		// while paused does nothing.
		if(mission.isMissionClear) return;
		if(Time.timeScale == 1f)
		{
			Time.timeScale = 0f;
			NGUITools.SetActive(_blackBG, true);
			NGUITools.SetActive(_menuPanel, true);
		}
	}
	
	void OnClickSurvivRestart(){
		if(!EquipMgr.isStoryMode)
			Application.LoadLevel("2_survivalMode");
	}
	
	void OnClickSettings()
	{
		if( !_settingPanel.activeSelf && !_mainBtnCautionPopup.activeSelf && !_restartBtnCautionPopup.activeSelf)
			NGUITools.SetActive(_settingPanel, true);
	}
	
	void OnClickMain()
	{
		if( !_settingPanel.activeSelf && !_mainBtnCautionPopup.activeSelf && !_restartBtnCautionPopup.activeSelf)
			NGUITools.SetActive(_mainBtnCautionPopup, true);
	}
	
	void OnClickResume()
	{
		// Resume is refused while settings or a caution popup is open, so the pause cannot be
		// lifted underneath them.
		if( !_settingPanel.activeSelf && !_mainBtnCautionPopup.activeSelf && !_restartBtnCautionPopup.activeSelf)
		{
		Time.timeScale = 1f;
		NGUITools.SetActive(_blackBG, false);
		NGUITools.SetActive(_menuPanel, false);
		}
	}
	
	void OnClickRestart()
	{
		if( !_settingPanel.activeSelf && !_mainBtnCautionPopup.activeSelf && !_restartBtnCautionPopup.activeSelf)
			NGUITools.SetActive(_restartBtnCautionPopup, true);
	}
	
	void OnClickNextChapter()
	{
		// Both next-chapter handlers advance the static stage index and then load VideoScene.
		LevelSelectMgr.selectStage++;
		Application.LoadLevel("VideoScene");
	}
	
	void OnClickChapterNext()
	{
		LevelSelectMgr.selectStage++;
		Application.LoadLevel("VideoScene");
	}
	
	void OnClickMainYes()
	{
		if( !_settingPanel.activeSelf)
		{
			// Normal speed is restored before leaving, since the pause would otherwise carry into
			// the next scene.
			Time.timeScale = 1f;
			Application.LoadLevel("0_splashScene");
		}
	}
	
	void OnClickRestartYes()
	{
		if( !_settingPanel.activeSelf)
		{
			if(mission.isMissionClear)
				Application.LoadLevel("2_loadingScene");
			else
				Application.LoadLevel("2_loadingScene");
		}
	}
	
	void OnClickNo()
	{
		if( !_settingPanel.activeSelf)
		{
			NGUITools.SetActive(_mainBtnCautionPopup, false);
			NGUITools.SetActive(_restartBtnCautionPopup, false);
		}
	}
	
	void OnClickSelectScene()
	{
		Time.timeScale = 1f;
		Application.LoadLevel("1_characterSelectScene");
	}
	
	void OnClickDone()
	{
		NGUITools.SetActive(_settingPanel, false);

	}
	
	void OnClickPopup()
	{
		// The mission popup toggles only while the game runs at normal speed, not while paused.
		if(Time.timeScale == 1f)
		{
			if(!_missionPopup.activeSelf)
				NGUITools.SetActive(_missionPopup, true);
			else NGUITools.SetActive(_missionPopup, false);
		}
	}
	#endregion
	
	// tween position
	public IEnumerator TweenGreenAlert()
	{
		// Raises the banner over 0.6 seconds, holds it for 4 seconds of scaled time (so the wait
		// stalls while paused), then lowers it over 1 second. The caller must start it as a
		// coroutine.
		TweenPosition.Begin(_greenAlertPanel, 0.6f, new Vector3(0, -360, 0));
		yield return new WaitForSeconds(4);
		TweenPosition.Begin(_greenAlertPanel, 1, new Vector3(0, -420, 0));
	}
	
	public IEnumerator TweenRedAlert()
	{
		TweenPosition.Begin(_redAlertPanel, 0.6f, new Vector3(0, -360, 0));
		yield return new WaitForSeconds(4);
		TweenPosition.Begin(_redAlertPanel, 1, new Vector3(0, -420, 0));
	}
	
	void OnClickSlowBtn()
	{
		// Steps down by 0.1 with a floor of 0, e.g. 0.5 becomes 0.4; the result is saved at once.
		MenuMgr.aim_sensitivity -= 0.1f;
		if(MenuMgr.aim_sensitivity < 0)
			MenuMgr.aim_sensitivity = 0;
		
		EncryptedPlayerPrefs.SetFloat("aimSens", MenuMgr.aim_sensitivity);
	}
	
	void OnClickFastBtn()
	{
		// Steps up by 0.1 with a ceiling of 1, e.g. 0.95 becomes 1.05 and is clamped to 1.
		MenuMgr.aim_sensitivity += 0.1f;
		if(MenuMgr.aim_sensitivity > 1)
			MenuMgr.aim_sensitivity = 1;
		
		EncryptedPlayerPrefs.SetFloat("aimSens", MenuMgr.aim_sensitivity);
	}
	
	void OnGUI ()
	{
		sensitivityBar.fillAmount = MenuMgr.aim_sensitivity;
	}
	

	// sound setting
	void OnOffBgSound()
	{
		// Flips the shared flag and its sprite; the background AudioSource follows on the next
		// SoundCheck.
		if(MenuMgr.isBgSound)
		{
			MenuMgr.isBgSound = false;
			UISprite _bgSound = GameObject.Find("BGSound").GetComponent<UISprite>();
			_bgSound.spriteName = "soundoff_pad";
		}
		else
		{
			MenuMgr.isBgSound = true;
			UISprite _bgSound = GameObject.Find("BGSound").GetComponent<UISprite>();
			_bgSound.spriteName = "soundon_pad";
		}
	}
	
	void OnOffEffectSound()
	{
		// Flips the flag that the other handlers check before playing any effect sound, and
		// updates its sprite.
		if(MenuMgr.isEffectSound)
		{
			MenuMgr.isEffectSound = false;
			UISprite _effectSound = GameObject.Find("EffectSound").GetComponent<UISprite>();
			_effectSound.spriteName = "soundoff_pad";
		}
		else
		{
			MenuMgr.isEffectSound = true;
			UISprite _effectSound = GameObject.Find("EffectSound").GetComponent<UISprite>();
			_effectSound.spriteName = "soundon_pad";
		}
	}
}
