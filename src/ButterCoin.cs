/*
 * Tracks two coin counts: a run amount, butter, that never goes below zero, and a banked total,
 * myButter, saved through EncryptedPlayerPrefs under "ButterCoin". Start sets the prefs keys and
 * then loads the bank, and SaveData adds the run amount to the bank and writes it.
 */
using UnityEngine;

public class ButterCoin : MonoBehaviour 
{
	private int _butter;
	
	public int butter
	{
		get
		{
			return _butter;
		}
	    set
		{
			// Any negative value is stored as 0, so setting -5 stores 0.
			_butter = value;
			if(_butter<0)
			{
				_butter=0;
			}
				
		}
	}
	
	private int _myButter;
	public int myButter
	{
		get
		{
			return _myButter;
		}
		set
		{
			_myButter=value;
		}
	}
	
	private static ButterCoin _instance=null;
	public static ButterCoin Instance()
	{
		return _instance;
	}
	
	public void Start()
	{
		EncryptedPlayerPrefs.keys = new string[5]; EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0"; EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1"; EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2"; EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3"; EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";
		
		LoadData();
		
		
		// Only the first instance to start becomes the shared one, but every instance still loads
		// the bank.
		if(_instance==null)
		{
			_instance=this;
		}
	}
	
	public void SaveData()
	{
		_myButter+=_butter;
		EncryptedPlayerPrefs.SetInt("ButterCoin",_myButter);
	}
	
	public void LoadData()
	{
		
		_myButter=EncryptedPlayerPrefs.GetInt("ButterCoin");
	
	}
	
	public string ShowGetButter()
	{
		return _butter.ToString();
	}
	
	public string ShowCash()
	{
		return _myButter.ToString();
	}
	public string ShowCollectButter()
	{
		return _butter.ToString();
	}
}
