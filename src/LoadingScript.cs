/*
 * Shows a loading image for the stage stored in LevelSelectMgr.selectStage, waits three and a half
 * seconds, then sets story mode and loads that stage's scene. Stages 1 to 5 map in order to the
 * tutorial, forest, hollywood, zombie and squid scenes. Any other value leaves the image unchanged
 * and loads nothing, so this scene stays up.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour {
    public UISprite loadingImg;
	// Use this for initialization
	void Start ()
    {
        // WaitForSeconds runs on scaled time, so the time scale is restored to 1 here; if it were
        // left at 0 from a paused scene, the wait would never end.
        Time.timeScale = 1.0f;
        loadingImg = GameObject.Find("Sprite(Loading)").GetComponent<UISprite>();
        StartCoroutine(StoryLoadingView());
	}
	
    IEnumerator StoryLoadingView()
    {
        if (LevelSelectMgr.selectStage == 1)
        {
            loadingImg.spriteName = "stage1loading_568h";
        }
        else if (LevelSelectMgr.selectStage == 2)
        {
            loadingImg.spriteName = "stage2loading_568h";
        }
        else if (LevelSelectMgr.selectStage == 3)
        {
            loadingImg.spriteName = "stage3loading_568h";
        }
        else if (LevelSelectMgr.selectStage == 4)
        {
            loadingImg.spriteName = "stage4loading_568h";
        }
        else if (LevelSelectMgr.selectStage == 5)
        {
            loadingImg.spriteName = "stage5loading_568h";
        }

        yield return new WaitForSeconds(3.5f);      
        EquipMgr.isStoryMode = true;
        
        if (LevelSelectMgr.selectStage == 1)
        {
            Application.LoadLevel("2_stage0_tuto");
        }
        else if (LevelSelectMgr.selectStage == 2)
        {
            Application.LoadLevel("2_stage1_forest");
        }
        else if (LevelSelectMgr.selectStage == 3)
        {
            Application.LoadLevel("2_stage2_hollywood");
        }
        else if (LevelSelectMgr.selectStage == 4)
        {
            Application.LoadLevel("2_stage3_zombie");
        }
        else if (LevelSelectMgr.selectStage == 5)
        {
            Application.LoadLevel("2_stage4_squid");
        }
     }
}
