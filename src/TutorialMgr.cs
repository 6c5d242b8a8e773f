/*
 * Plays a timed tutorial. All images start transparent. At 1.5 s image 0 fades in along with a
 * blinking pass button; it crossfades to image 1 at 4.5 s and to image 2 at 8.5 s. Everything is
 * hidden about 13.5 s in, or sooner when the pass button is clicked.
 */
using UnityEngine;
using System.Collections;

public class TutorialMgr : MonoBehaviour 
{
	public GameObject[] _tutoImage;
	public GameObject _passButton;

	void Start() 
	{
		NGUITools.SetActive(_passButton, false);
		TweenAlpha.Begin(_passButton, 0f, 0);

		// Needs at least three images, since ControllTuto addresses indices 0 to 2.
		for(int i = 0; i < _tutoImage.Length; i++)
		{
			_tutoImage[i].SetActive(true);
			TweenAlpha.Begin(_tutoImage[i], 0, 0f);
		}

		StartCoroutine(ControllTuto());
	}

	IEnumerator ControllTuto()
	{
		yield return new WaitForSeconds(1f);
		yield return new WaitForSeconds(0.5f);
		TweenAlpha.Begin(_tutoImage[0], 1, 1f);
		NGUITools.SetActive(_passButton, true);
		StartCoroutine(TweenLabel());
		yield return new WaitForSeconds(3f);
		TweenAlpha.Begin(_tutoImage[0], 1, 0f);
		TweenAlpha.Begin(_tutoImage[1], 1, 1f);

		yield return new WaitForSeconds(4f);
		TweenAlpha.Begin(_tutoImage[1], 1, 0f);
		TweenAlpha.Begin(_tutoImage[2], 1, 1f);

		yield return new WaitForSeconds(4f);
		TweenAlpha.Begin(_tutoImage[2], 1, 0f);
		TweenAlpha.Begin(_passButton, 1, 0f);
		yield return new WaitForSeconds(1f);
		StartCoroutine(EndTutorial());		

	}

	IEnumerator TweenLabel()
	{
		TweenAlpha.Begin(_passButton, 1f, 1f);
		yield return new WaitForSeconds(1f);
		TweenAlpha.Begin(_passButton, 1f, 0);
		yield return new WaitForSeconds(1f);
		// Each pass starts a fresh copy of itself, so the button keeps blinking, fading in and out
		// over a second each way, for as long as this component runs.
		StartCoroutine(TweenLabel());
	}

	void Update() 
	{
	
	}

	void OnClickPassButton()
	{
		// Clicks are ignored unless timeScale is exactly 1.
		if(Time.timeScale == 1)
		{
			StartCoroutine(EndTutorial());
			NGUITools.SetActive(_passButton, false);
		}
	}

	IEnumerator EndTutorial()
	{
		for(int i = 0; i < _tutoImage.Length; i++)
		{
			_tutoImage[i].SetActive(false);
		}
		NGUITools.SetActive(_passButton, false);

		yield return null;
	}
}
