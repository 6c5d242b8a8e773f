/*
 * Shows one animation plane chosen from LevelSelectMgr.selectStage and Mission.isEndAniPlay, and
 * reveals a skip button after 3 s. On skip it loads the stage select scene after an ending, or the
 * loading scene after an intro.
 */
using UnityEngine;
using System.Collections;

public class VideoMgr : MonoBehaviour 
{
	public GameObject[] _animationPlane;
	public GameObject _skipBtn;
	VideoPlayer videoPlayer;

	void Start() 
	{
		NGUITools.SetActive(_skipBtn, false);

		for(int i = 0; i < _animationPlane.Length; i++)
		{
			_animationPlane[i].SetActive(false);
		}
		StartCoroutine(PlayAni());
	}

	IEnumerator PlayAni()
	{
		// For stages 2 to 5, stage n uses plane 2n-3 for an ending and 2n-2 otherwise; stage 3,
		// for example, shows plane 3 for its ending and plane 4 for its intro. Stage 1 has only an
		// intro (plane 0) and stage 6 only an ending (plane 9), so ten planes are needed.
		if(LevelSelectMgr.selectStage == 1 && Mission.isEndAniPlay == false)
		{
			_animationPlane[0].SetActive(true);
		}
		if(LevelSelectMgr.selectStage == 2)
		{
			if(Mission.isEndAniPlay == true)
			{
				_animationPlane[1].SetActive(true);
			}
			else
			{
				_animationPlane[2].SetActive(true);
			}
		}
		if(LevelSelectMgr.selectStage == 3)
		{
			if(Mission.isEndAniPlay == true)
			{
				_animationPlane[3].SetActive(true);
			}
			else
			{
				_animationPlane[4].SetActive(true);
			}
		}
		if(LevelSelectMgr.selectStage == 4)
		{
			if(Mission.isEndAniPlay == true)
			{
				_animationPlane[5].SetActive(true);
			}
			else
			{
				_animationPlane[6].SetActive(true);
			}
		}
		if(LevelSelectMgr.selectStage == 5)
		{
			if(Mission.isEndAniPlay == true)
			{
				_animationPlane[7].SetActive(true);
			}
			else
			{
				_animationPlane[8].SetActive(true);
			}
		}
		if(LevelSelectMgr.selectStage == 6)
		{
			if(Mission.isEndAniPlay == true)
			{
				_animationPlane[9].SetActive(true);
			}
		}

		yield return new WaitForSeconds(3f);

		NGUITools.SetActive(_skipBtn, true);

		yield return null;
	}

	void SkipAnimation()
	{
		if(Mission.isEndAniPlay)
		{
			Application.LoadLevel("1_stageSelectScene");
		}
		else
		{
			Application.LoadLevel("2_loadingScene");
		}
	}
}
