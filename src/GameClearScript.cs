using UnityEngine;

/// <summary>
/// Holds references to star objects for the clear screen; no behaviour yet.
/// </summary>
public class GameClearScript : MonoBehaviour 
{
	public GameObject[] _stars;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
