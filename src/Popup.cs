/*
 * Shows a mission popup on every stage except stage 1. It starts hidden; one second in, it becomes
 * visible while scaling to 1.1 over a second. It then stays for five seconds, fades out over one
 * second, and is hidden again.
 */
using System.Collections;
using UnityEngine;

public class Popup : MonoBehaviour {
    public GameObject _missionPopup;
    private void Start()
    {
        NGUITools.SetActive(this._missionPopup, false);
        if (LevelSelectMgr.selectStage != 1)
        {
            StartCoroutine("PopupStart");
        }
    }

    private IEnumerator PopupStart()
    {
        yield return new WaitForSeconds(1.0f);
        // When the scale tween ends, iTween sends GoAway to the popup object itself and passes the
        // popup as the argument.
        iTween.ScaleTo(this._missionPopup, iTween.Hash(
            "scale", new Vector3(1.1f, 1.1f, 1.1f),
            "time", 1f,
            "oncomplete", "GoAway",
            "oncompletetarget", this._missionPopup,
            "oncompleteparams", this._missionPopup
            ));
        NGUITools.SetActive(this._missionPopup, true);

        yield return new WaitForSeconds(5.0f);
        TweenAlpha.Begin(this._missionPopup, 1.0f, 0.0f);

        yield return new WaitForSeconds(1.0f);
        NGUITools.SetActive(this._missionPopup, false);
        // Alpha is restored to 1 after hiding, which undoes the fade-out so the panel is opaque on
        // any later activation.
        TweenAlpha.Begin(this._missionPopup, 0.1f, 1.0f);
    }

    private void Update()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Ended)
                {
                    
                }
            }
        }
    }
}
