/*
 * Waits five seconds and then loads the start scene; Load does the same while showing a small
 * activity indicator.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour {

	void Start () 
    {
        // WaitForSeconds counts scaled time, so a time scale of zero would stall Splash.
        Time.timeScale=1;
        StartCoroutine(Splash());
	}

    IEnumerator Splash(){
        yield return new WaitForSeconds(5);
        Application.LoadLevel("0_startScene");
    }

    IEnumerator Load()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(5);
        Application.LoadLevel("0_startScene");
    }
}
