/*
 * Quits the application when Escape is pressed, which on Android is also the back button.
 * TweenQuitText fades _quit in over 0.8 s, holds, fades it out over 1 s and then deactivates it.
 */
using UnityEngine;
using System.Collections;

public class QuitScript : MonoBehaviour 
{
	public GameObject _quit;
	
	void Start() 
	{
	
	}

	void Update() 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	IEnumerator TweenQuitText()
	{
		TweenAlpha.Begin(_quit, 0.8f, 1);
		yield return new WaitForSeconds(3f);
		TweenAlpha.Begin(_quit, 1f, 0);
		yield return new WaitForSeconds(1f);
		_quit.SetActive(false);
	}
}
