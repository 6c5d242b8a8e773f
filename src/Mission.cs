/*
 * Tracks collection and kill goals for five stages picked by LevelSelectMgr.selectStage, mirrors
 * them onto NGUI labels and drives the stage-clear sequence. Start resets the run's butter count,
 * fills the save keys, finds scene objects and sets the enemy target and time limit for the stage.
 * Each frame Update ticks the countdown on stages 4 and 5, runs the clear checks, of which only
 * the one for the current stage acts, and plays the star animation once a grade is set. Other
 * scripts raise the public counters, and the public MissionClear saves progress, unlocks the next
 * stage and sets the grade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mission : MonoBehaviour {
	
	const string LEVEL_KEY = "LEVEL_KEY";
	
	/// <summary>
	/// HUD counters that OnGUI refills on every GUI event; which fields they show depends on the
	/// stage, e.g. on stage 2 the item pair shows currentPic/maxPic and the kill pair
	/// currentEnemy/maxEnemy.
	/// </summary>
	public UILabel currentQuestItemLabel;
	public UILabel maxQuestItemLabel;
	public UILabel currentKillLabel;
	public UILabel maxKillLabel;
	
	
	
	public UILabel butterCollectNum;
	
	
	public UILabel missionTime;                           
	
	
	
	/// <summary>
	/// Pop-up panels shown for five seconds by TweenMissionMsg, TweenMissionKillMsg and the
	/// sub-mission messages; Start hides all three.
	/// </summary>
	public GameObject _missionLabel;
	public UILabel missionObjectNameLabel;
	public UILabel currentMissionLabel;
	public UILabel maxMissionLabel;
	public GameObject _missionKillLabel;
	public UILabel missionKillObjectNameLabel;
	public UILabel currentMissionKillLabel;
	public UILabel maxMissionKillLabel;
	
	public GameObject _subMissionCpl;
	public UILabel subMissionCplLabel;
	
	
	//tutorial mission
	public int currentMissionMag;
	public int maxMissionMag = 3;
	public int currentTargetNum;
	public int maxTargetNum = 5;
	
	
	//Chapter 2 mission
	
	public int currentEnemy;
	/// <summary>
	/// Start sets this to 15, 16, 30 or 60 for stages 2 to 5; stage 1 keeps whatever value the
	/// field already has.
	/// </summary>
	public int maxEnemy;

	public GameObject _bossMob;
	public int currentPic;
	public int maxPic = 5;
	
	
	
	//Chapter 3 mission
	
	public int currentMap;
	public int maxMap = 5;

	
	
	//Chapter 4 mission
	public int currentKey;
	public int maxKey = 5;
	
	
	//Chapter 5 mission
	public int majesticButter;
	public int maxMajesticButter = 1;
	
	public int bossKill;

	enum GRADE{
		A,B,C,D
	}
	/// <summary>
	/// Starts at D, which Update's switch ignores; MissionClear moves it to A, B or C, and that
	/// starts the star animation.
	/// </summary>
	GRADE grade=GRADE.D;
	
	
	public GameObject _gameClearPanel;
	public GameObject[] _star;
	public GameObject _clearPortal;
	public GameObject _portalView;

	/// <summary>
	/// Seconds left on the timed stages 4 and 5; MissionClear grades those stages on it.
	/// </summary>
	public int timeLeft;
	float realTime;
	/// <summary>
	/// Limit for stages Start has no entry for; stages 2 to 5 replace it.
	/// </summary>
	int startTime=160;

	public bool isMissionClear;
	public bool isTimeStop;
	public int missionGrade;
	
	/// <summary>
	/// These counters let SubMissionCplMessage and BossStartMessage act only on their first call,
	/// since the clear checks call them on every frame their condition holds.
	/// </summary>
	public int oneTime;
	int bossOneTime;
	
	void Start (){
		// Zeroes the butter tally so this run's count starts fresh.
		ButterCoin.Instance().butter=0;
		
		// The static key array is filled here, before MissionClear's EncryptedPlayerPrefs.SetInt
		// calls.
		EncryptedPlayerPrefs.keys = new string[5];  
		EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
		EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
		EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
		EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
		EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";
		
		// Found by object name, so this replaces any label assigned in the inspector.
		missionTime = GameObject.Find("Label(Count)").GetComponent<UILabel>();
		sky=GameObject.Find ("SKY3").GetComponent ("SkyState") as SkyState;
		skyAudio=  GameObject.Find ("SKY3").GetComponent ("AudioSource") as AudioSource;
		skyCtrl=GameObject.Find("Ctrl_Main");
		
		// Stars stay hidden until a grade coroutine shows them; _clearPortal may be unset, hence
		// the null check.
		for(int i=0;i<_star.Length;i++){
			_star[i].SetActive (false);
		}
		if(_clearPortal!=null){
			_clearPortal.SetActive (false);
		}
		// Example: stage 4 gives 30 enemies and 290 seconds, which at one tick per 1.1 s lasts
		// about 319 real seconds.
		if(LevelSelectMgr.selectStage == 2){
			maxEnemy=15;
			startTime=270;
		}
		if(LevelSelectMgr.selectStage == 3){
			maxEnemy=16;
			startTime=290;
		}
		if(LevelSelectMgr.selectStage == 4){
			maxEnemy=30;
			startTime=290;
		}
		if(LevelSelectMgr.selectStage == 5){
			maxEnemy=60;
			startTime=380;
		}
		timeLeft=startTime;


		NGUITools.SetActive(_missionLabel, false);
		NGUITools.SetActive(_missionKillLabel, false);
		NGUITools.SetActive(_subMissionCpl, false);
		
	}

	void Update (){
		
		// The countdown halts once the mission is cleared or isTimeStop is set, which freezes
		// timeLeft for grading.
		if(!isMissionClear && !isTimeStop){
			if(LevelSelectMgr.selectStage == 4 || LevelSelectMgr.selectStage == 5){
				MissionTimeLeft();
			}
		}
		
		
		// All five checks run; each returns at once unless its own stage is selected.
		TutoMissionClear();
		ChapterTwoClear();
		ChapterThreeClear();
		ChapterFourClear();
		ChapterFiveClear();
		
		
		switch(grade){
		case GRADE.A :
			StartCoroutine(GradeA ());
			break;
		case GRADE.B :
			StartCoroutine(GradeB ());
			break;
		case GRADE.C :
			StartCoroutine(GradeC ());
			break;
		default:
			break;
		}				

	    // On stage 2 the boss appears one kill short of the target, e.g. at 14 of 15.
	    if(LevelSelectMgr.selectStage == 2 && currentEnemy == maxEnemy-1){
			_bossMob.SetActive (true);
		}
	}

	/// <summary>
	/// Adds frame time to realTime and takes one from timeLeft each time 1.1 s builds up; the
	/// excess past 1.1 is dropped on reset. Below 20 the label turns red, moves up and grows, and
	/// the count stops at 0.
	/// </summary>
	void MissionTimeLeft (){
		realTime+=Time.deltaTime;
		if(realTime>= 1.1f){
			realTime=0.0f;
			--timeLeft;
			
			if(timeLeft<20){
				missionTime.color=Color.red;
				missionTime.transform.localPosition=new Vector3(0,120,0);
				missionTime.fontSize=55;
			}
			
			if(timeLeft<0){
				timeLeft=0;
			}
		}
	}

	//--------------------mission pop ups
	string s_mag = "Mag";
	string s_target = "Target";
 
	string s_pic = "Evidence";
	string s_monster = "Mobs";

	string s_map = "Map";
	string s_celeb = "Celeb";

	string s_key = "Key";
	string s_zombie = "Zombie";

	string s_majesticButter = "Majestic Butter";
	string s_kills = "Squid";

	/// <summary>
	/// Runs on every GUI event and rewrites the countdown, the HUD counters and the pop-up texts
	/// from the fields each time.
	/// </summary>
	void OnGUI(){
		if(LevelSelectMgr.selectStage == 4 || LevelSelectMgr.selectStage == 5){
			missionTime.text=timeLeft.ToString();
		}
		
		butterCollectNum.text=ButterCoin.Instance().ShowCollectButter();
		
		if(LevelSelectMgr.selectStage == 1){
			currentQuestItemLabel.text = currentMissionMag.ToString();
			maxQuestItemLabel.text = maxMissionMag.ToString();
			currentKillLabel.text = currentTargetNum.ToString();
			maxKillLabel.text = maxTargetNum.ToString();
		}
		if(LevelSelectMgr.selectStage == 2){
			currentQuestItemLabel.text = currentPic.ToString();
			maxQuestItemLabel.text = maxPic.ToString();
			currentKillLabel.text = currentEnemy.ToString();
			maxKillLabel.text = maxEnemy.ToString();
		}
		if(LevelSelectMgr.selectStage == 3){
			currentQuestItemLabel.text = currentMap.ToString();
			maxQuestItemLabel.text = maxMap.ToString();
			currentKillLabel.text = currentEnemy.ToString();
			maxKillLabel.text = maxEnemy.ToString();
		}
		if(LevelSelectMgr.selectStage == 4){
			currentQuestItemLabel.text = currentKey.ToString();
			maxQuestItemLabel.text = maxKey.ToString();
			currentKillLabel.text = currentEnemy.ToString();
			maxKillLabel.text = maxEnemy.ToString();
		}
		if(LevelSelectMgr.selectStage == 5){
			currentQuestItemLabel.text = majesticButter.ToString();
			maxQuestItemLabel.text = maxMajesticButter.ToString();
			currentKillLabel.text = currentEnemy.ToString();
			maxKillLabel.text = maxEnemy.ToString();
		}
		
		
		// Caps the kill count so the equality tests in the clear checks still match if more
		// enemies die than the target.
		if(currentEnemy > maxEnemy){
			currentEnemy=maxEnemy;
		}
		
		
		if(LevelSelectMgr.selectStage == 1){
			missionObjectNameLabel.text=s_mag;
			currentMissionLabel.text = currentMissionMag.ToString();
			maxMissionLabel.text = maxMissionMag.ToString();
			missionKillObjectNameLabel.text=s_target;
			currentMissionKillLabel.text = currentTargetNum.ToString();
			maxMissionKillLabel.text = maxTargetNum.ToString();
			subMissionCplLabel.text="Find Blue Portal!";
			subMissionCplLabel.color=Color.yellow;
		}
		if(LevelSelectMgr.selectStage == 2){
			missionObjectNameLabel.text=s_pic;
			currentMissionLabel.text = currentPic.ToString();
			maxMissionLabel.text = maxPic.ToString();
			missionKillObjectNameLabel.text=s_monster;
			currentMissionKillLabel.text = currentEnemy.ToString();
			maxMissionKillLabel.text = maxEnemy.ToString();
			subMissionCplLabel.text="Find Blue Portal!";
			subMissionCplLabel.color=Color.yellow;
		}
		if(LevelSelectMgr.selectStage == 3){
			missionObjectNameLabel.text=s_map;
			currentMissionLabel.text = currentMap.ToString();
			maxMissionLabel.text = maxMap.ToString();
			missionKillObjectNameLabel.text=s_celeb;
			currentMissionKillLabel.text = currentEnemy.ToString();
			maxMissionKillLabel.text = maxEnemy.ToString();
			subMissionCplLabel.text="Find Blue Portal!";
			subMissionCplLabel.color=Color.yellow;
		}
		if(LevelSelectMgr.selectStage == 4){
			missionObjectNameLabel.text=s_key;
			currentMissionLabel.text = currentKey.ToString();
			maxMissionLabel.text = maxKey.ToString();
			missionKillObjectNameLabel.text=s_zombie;
			currentMissionKillLabel.text = currentEnemy.ToString();
			maxMissionKillLabel.text = maxEnemy.ToString();
			subMissionCplLabel.text="Find Blue Portal!";
			subMissionCplLabel.color=Color.yellow;
		}
		if(LevelSelectMgr.selectStage == 5){
			missionObjectNameLabel.text=s_majesticButter;
			currentMissionLabel.text = majesticButter.ToString();
			maxMissionLabel.text = maxMajesticButter.ToString();
			missionKillObjectNameLabel.text=s_kills;
			currentMissionKillLabel.text = currentEnemy.ToString();
			maxMissionKillLabel.text = maxEnemy.ToString();
			subMissionCplLabel.text="Find Blue Portal!";
			subMissionCplLabel.color=Color.yellow;
		}
		
	}

	/// <summary>
	/// Shows the item pop-up for five seconds; it is public so other scripts can start it.
	/// </summary>
	public IEnumerator TweenMissionMsg(){
		NGUITools.SetActive(_missionLabel, true);
		yield return new WaitForSeconds(5);
		NGUITools.SetActive(_missionLabel, false);
	}
	
	public IEnumerator TweenMissionKillMsg(){
		NGUITools.SetActive(_missionKillLabel, true);
		yield return new WaitForSeconds(5);
		NGUITools.SetActive(_missionKillLabel, false);
	}

	
	/// <summary>
	/// Slides the clear panel to the centre over 0.3 s, then after 1.6 s brings in three stars 0.4
	/// s apart at x -150, 0 and 150; GradeB shows the first two and GradeC the first one.
	/// </summary>
	IEnumerator GradeA(){
		TweenPosition.Begin(_gameClearPanel,0.3f,new Vector3(0f,0f,0f));
		yield return new WaitForSeconds(1.6f);
		_star[0].SetActive(true);
		TweenPosition.Begin(_star[0],0.1f,new Vector3(-150f,47f,-300f));
		yield return new WaitForSeconds(0.4f);
		_star[1].SetActive(true);
		TweenPosition.Begin(_star[1],0.1f,new Vector3(0f,47f,-300f));
	    yield return new WaitForSeconds(0.4f);
		_star[2].SetActive(true);
		TweenPosition.Begin(_star[2],0.1f,new Vector3(150f,47f,-300f));
	}

	IEnumerator GradeB(){
		TweenPosition.Begin(_gameClearPanel,0.3f,new Vector3(0f,0f,0f));
		yield return new WaitForSeconds(1.6f);
		_star[0].SetActive(true);
		TweenPosition.Begin(_star[0],0.1f,new Vector3(-150f,47f,-300f));
		yield return new WaitForSeconds(0.4f);
		_star[1].SetActive(true);
		TweenPosition.Begin(_star[1],0.1f,new Vector3(0f,47f,-300f));
	}

	IEnumerator GradeC(){
		TweenPosition.Begin(_gameClearPanel,0.3f,new Vector3(0f,0f,0f));
		yield return new WaitForSeconds(1.6f);
		_star[0].SetActive(true);
		TweenPosition.Begin(_star[0],0.1f,new Vector3(-150f,47f,-300f));
	}

	IEnumerator StarSoundOn(){
		yield return new WaitForSeconds(1.5f);
		skyAudio.PlayOneShot(_shookSound);
		yield return new WaitForSeconds(0.2f);
		skyAudio.PlayOneShot(_gradeSound);
		yield return new WaitForSeconds(0.4f);
		skyAudio.PlayOneShot(_gradeSound);
		yield return new WaitForSeconds(0.4f);
		skyAudio.PlayOneShot(_gradeSound);
	}




	void TutoMissionClear(){
		if(LevelSelectMgr.selectStage != 1){
			return;
		}
			

		// Stage 1 clears when both counts exactly reach their maxima, 3 and 5 by default; the
		// portal then appears and the message shows once.
		if(currentMissionMag == maxMissionMag  &&  currentTargetNum == maxTargetNum){
			int effectSound=0;
			effectSound++;
			
			if(effectSound == 1){
				StartCoroutine(SubMissionCplMessage());
			}
			_clearPortal.SetActive(true);
		}
	}
	
	void ChapterTwoClear(){
		if(LevelSelectMgr.selectStage != 2){
			return;
		}
		
		// Needs every picture and every enemy; the boss spawn in Update happens one kill earlier.
		if(currentPic == maxPic  &&  currentEnemy == maxEnemy){
			int effectSound=0;
			effectSound++;
			
			if(effectSound == 1){
				StartCoroutine(SubMissionCplMessage());
			}
			_clearPortal.SetActive(true);
		}
	}
	
	void ChapterThreeClear(){
		if(LevelSelectMgr.selectStage != 3){
			return;
		}
		
		// Two steps: with all enemies and one map short (4 of 5 by default), the portal view
		// appears with the sub-mission message; the last map then opens the clear portal and shows
		// the boss message.
		if(currentEnemy == maxEnemy && currentMap == maxMap-1){
			int effectSound=0;
			effectSound++;
			
			if(effectSound == 1){
				StartCoroutine(SubMissionCplMessage());
			}
			_portalView.SetActive(true);
		}
		
		
		if(currentMap == maxMap && currentEnemy == maxEnemy){
			StartCoroutine(BossStartMessage());
			_clearPortal.SetActive(true);
		}
	}
	
	void ChapterFourClear(){
		if(LevelSelectMgr.selectStage != 4){
			return;
		}
		
		// Same two steps as stage 3, with keys in place of maps.
		if(currentEnemy == maxEnemy && currentKey == maxKey-1){
			int effectSound=0;
			effectSound++;
			
			if(effectSound == 1){
				StartCoroutine(SubMissionCplMessage());
			}
			_portalView.SetActive(true);
		}
		
		
		if(currentKey == maxKey && currentEnemy == maxEnemy){
			StartCoroutine(BossStartMessage());
			_clearPortal.SetActive(true);
		}
	}
	


	void ChapterFiveClear(){
		if(LevelSelectMgr.selectStage != 5){
			return;
		}
		
		// Stage 5 splits its goals: all kills reveal the portal view, and majesticButter reaching
		// its maximum, 1 by default, opens the clear portal.
		if(currentEnemy == maxEnemy){
			int effectSound=0;
			effectSound++;
			
			if(effectSound == 1){
				StartCoroutine(SubMissionCplMessage());
			}
			_portalView.SetActive(true);
		}
		
		
		if(majesticButter == maxMajesticButter){
			StartCoroutine(BossStartMessage());
			_clearPortal.SetActive(true);
		}
	}

	/// <summary>
	/// Keeps its own counter, so it still plays after SubMissionCplMessage has used up oneTime;
	/// both reuse the same panel and sound, and the sound plays only when MenuMgr.isEffectSound is
	/// set.
	/// </summary>
	IEnumerator BossStartMessage(){
		bossOneTime++;
		if(bossOneTime == 1){
			if(MenuMgr.isEffectSound){
				skyAudio.clip=_subMissionCplSound;
				skyAudio.Play();
			}
			NGUITools.SetActive(_subMissionCpl, true);
			yield return new WaitForSeconds(5);
			NGUITools.SetActive(_subMissionCpl, false);
		}
	}

	/// <summary>
	/// Clear checks call this every frame while their condition holds; oneTime rises on each call,
	/// so only the first shows the panel for five seconds and later calls end at once.
	/// </summary>
	IEnumerator SubMissionCplMessage(){
		oneTime++;
		if(oneTime == 1){
			if(MenuMgr.isEffectSound){
				skyAudio.clip=_subMissionCplSound;
				skyAudio.Play();
			}
			NGUITools.SetActive(_subMissionCpl, true);
			yield return new WaitForSeconds(5);
			NGUITools.SetActive(_subMissionCpl, false);
		}
	}


	/// <summary>
	/// Static, so it stays true across scene loads until other code resets it; NextLevel sets it.
	/// </summary>
	public static bool isEndAniPlay = false;
	/// <summary>
	/// Saves the butter tally, stops the countdown through isMissionClear, disables the main
	/// control object and stores an unlock for the next stage before grading; stage 5 stores none.
	/// </summary>
	public void MissionClear(){
		
		
		ButterCoin.Instance().SaveData();
		
		isMissionClear=true;
		StartCoroutine(StarParticle());
		skyCtrl.SetActive(false);
		
		// Each stage writes its successor's key, e.g. clearing stage 2 stores 3 under
		// CurrentStage3.
		if(LevelSelectMgr.selectStage ==1){
			EncryptedPlayerPrefs.SetInt ("CurrentStage2", 2);
		}
		if(LevelSelectMgr.selectStage ==2){
			EncryptedPlayerPrefs.SetInt ("CurrentStage3", 3);
		}
		if(LevelSelectMgr.selectStage ==3){
			EncryptedPlayerPrefs.SetInt ("CurrentStage4", 4);
		}
		if(LevelSelectMgr.selectStage ==4){
			EncryptedPlayerPrefs.SetInt ("CurrentStage5", 5);
		}
		
		
		
		// Timed stages grade on seconds left: A from 75, B from 40, else C.
		if(LevelSelectMgr.selectStage == 4 || LevelSelectMgr.selectStage == 5){
			// missionGrade mirrors the grade as 1, 2 or 3; e.g. 50 seconds left gives B and 2.
			if(timeLeft>=75){
				grade=GRADE.A;
				missionGrade=1;
			}else if(timeLeft>=40){
				grade=GRADE.B;
				missionGrade=2;
			}
			else if(timeLeft>=20){
				grade=GRADE.C;
				missionGrade=3;
			}
			else{
				grade=GRADE.C;
				missionGrade=3;
			}
		}else{
			// Other stages grade on skyHP: A from 80, C at 30 or below, else B.
			if(sky.skyHP>=80){
				grade=GRADE.A;
				missionGrade=1;
			}else if(sky.skyHP<=30){
				grade=GRADE.C;
				missionGrade=3;
			}else{
				grade=GRADE.B;
				missionGrade=2;
			}
		}
		
		
		StartCoroutine(NextLevel());
	}

	/// <summary>
	/// The flag is set on the first step, which StartCoroutine runs at once.
	/// </summary>
	IEnumerator NextLevel(){
		isEndAniPlay=true;
		yield return null;
	}

	public GameObject _flareParticle;
	IEnumerator FlareParticle(){
		
		yield return new WaitForSeconds(1.85f);
		GameObject particle = Instantiate(_flareParticle) as GameObject;
		GameObject parent = GameObject.Find("Sprite(GameClear)");
		particle.transform.parent=parent.transform;
		particle.transform.position=parent.transform.position;
		yield return null;
	}

	public GameObject _startParticle;
	/// <summary>
	/// Waits 1.85 s, then attaches a particle copy to Sprite(GameClear) at its position and
	/// destroys it 2 s later.
	/// </summary>
	IEnumerator StarParticle(){
		
		yield return new WaitForSeconds(1.85f);
		GameObject particle = Instantiate(_startParticle) as GameObject;
		GameObject parent = GameObject.Find("Sprite(GameClear)");
		particle.transform.parent=parent.transform;
		particle.transform.position=parent.transform.position;
		
		yield return new WaitForSeconds(2f);
		Destroy(particle);
		yield return null;
	}

	/// <summary>
	/// Found in Start on the SKY3 object; its skyHP grades the untimed stages.
	/// </summary>
	SkyState sky;
	public GameObject skyCtrl;
	public AudioSource skyAudio;
	public AudioClip _subMissionCplSound;
	public AudioClip _shookSound;
	public AudioClip _gradeSound;
}
