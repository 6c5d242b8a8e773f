/*
 * Tracks stamina in a static counter shared by all instances, with four units each shown as a
 * quarter of the sprite's fill.
 */
using UnityEngine;

public class StaminaScript : MonoBehaviour {

	public static int currentStamina = 4;  // MAX 4칸
    public int maxStamina = 4;  
    public UISprite _uiSprite;
    public Font _font;

    public float _width;
    public float _height;

	void Start () {

        _width = Screen.width;
        _height = Screen.height;
	}
	
	void Update () {
	
	}

    public void UseStamina()
    {
        currentStamina--;
        // Three units left gives a fill of 0.75.
        _uiSprite.fillAmount = currentStamina*0.25f;

        if (currentStamina <= 0)
        {
            currentStamina = 0;
        }
    }
}
