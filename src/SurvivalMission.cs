/*
 * Runs a three-two-one-go countdown panel at scene start, then a seconds counter on the
 * Label(Count) label. Start hides the panel and starts StartCountPanel, which swaps sprite names a
 * second apart, grows and fades the panel, hides it and then sets isWaveStart. Update ticks the
 * counter only after that flag is set.
 */
using UnityEngine;
using System.Collections;

public class SurvivalMission : MonoBehaviour {

	public GameObject _countPanel;
	public UISprite countPanelSprite;
	
	public UILabel missionTime;                           
	public int timeLeft;
	float realTime;
	int startTime=120;

	public bool isWaveStart;

	// Use this for initialization
	void Start () {
		timeLeft=startTime;
		missionTime = GameObject.Find("Label(Count)").GetComponent<UILabel>();
		countPanelSprite = GameObject.Find("Sprite(count3)").GetComponent<UISprite>();

		NGUITools.SetActive(_countPanel, false);
		StartCoroutine(StartCountPanel());
	}
	
	IEnumerator StartCountPanel(){
		yield return new WaitForSeconds(1);
		NGUITools.SetActive(_countPanel, true);
		yield return new WaitForSeconds(1);
		countPanelSprite.spriteName = "survivalcount2_pad";
		yield return new WaitForSeconds(1);
		countPanelSprite.spriteName = "survivalcount1_pad";
		yield return new WaitForSeconds(1);
		countPanelSprite.spriteName = "survivalcountgo_pad";
		iTween.ScaleBy(_countPanel,
			         	iTween.Hash(
							"x",1.2f,
							"y",1.2f	        		
        					)
       					);
		TweenAlpha.Begin(_countPanel,1,0);
		yield return new WaitForSeconds(1);
		NGUITools.SetActive(_countPanel, false);
		// Set last, so the counter starts only once the panel has faded and hidden.
		isWaveStart = true;
	}
	
	void Update () {
		if(!isWaveStart){
			return;
		}
		
		MissionTimeLeft();
	}
	
	/// <summary>
	/// Takes one from timeLeft each time 1.1 s of frame time builds up, so 120 lasts about 132 real
	/// seconds; below 20 the label turns red and grows, and the count stops at 0.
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
	
	void OnGUI(){
		missionTime.text=timeLeft.ToString();
		
	}
}
