/*
 * Draws the current date and time in a box near the upper right, placed by fractions of the screen
 * size read once at start, and keeps a countdown from eventTime.
 */
using UnityEngine;
using System;

public class ScreenUIText : MonoBehaviour {


    public int eventTime = 60;  //TIME LEFT
    int realTimer;
    int count;

    float _width;
    float _height;

	void Start () 
    {
        _width = Screen.width;
        _height = Screen.height;
    }
	
	void Update () 
    {
        realTimer = (int)Time.time;
    }

    void OnGUI()
    {
        // The countdown is clamped at zero: with eventTime 60, at 75 seconds count is 0, not -15.
        count = eventTime - realTimer;
        if (count <= 0)
            count = 0;

        GUI.Box(new Rect(_width * 0.82f, _height *0.22f, 150f, 20f),DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
        
        DateTime dt = System.DateTime.Now;
        DateTime dd = new System.DateTime(2014, 1, 6, 12, 58, 0);

        string realTime = System.DateTime.Now.ToString("mm:ss");

        TimeSpan differntTimes = dt.Subtract(dd);

    }
}
