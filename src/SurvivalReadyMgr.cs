/*
 * Prepares the survival-mode lobby. It sets the EncryptedPlayerPrefs keys, removes a carried-over
 * MainSound, shows the stored best kill total and the unlocked achievement panels, and plays its
 * own music on the camera if background sound is on. Its buttons go back to the equip scene or
 * start survival mode with story mode off.
 */
using UnityEngine;

public class SurvivalReadyMgr : MonoBehaviour 
{
	public GameObject[] _achievementPanel;
	public int yourBestTotal;

	public GameObject _charaSoundObj;
	public AudioSource camAudioSource;
	public AudioClip _bgSound;

	public UILabel bestTotalKill;

	void Start()
	{
		EncryptedPlayerPrefs.keys = new string[5];
		EncryptedPlayerPrefs.keys[0] = "PLACEHOLDER_KEY_0";
		EncryptedPlayerPrefs.keys[1] = "PLACEHOLDER_KEY_1";
		EncryptedPlayerPrefs.keys[2] = "PLACEHOLDER_KEY_2";
		EncryptedPlayerPrefs.keys[3] = "PLACEHOLDER_KEY_3";
		EncryptedPlayerPrefs.keys[4] = "PLACEHOLDER_KEY_4";

		_charaSoundObj = GameObject.Find("MainSound");

		if(_charaSoundObj != null)
			Destroy(_charaSoundObj);

		bestTotalKill = GameObject.Find("Label(BestKillNum)").GetComponent<UILabel>();
		yourBestTotal = EncryptedPlayerPrefs.GetInt("BestTotalKill");

		if(EncryptedPlayerPrefs.GetInt("achievementPanel0") == 1)
			_achievementPanel[0].SetActive(true);
		else
			_achievementPanel[0].SetActive(false);

		// Panel i shows only when its stored value equals i + 1, the same rule as panel 0. For
		// example, panel 2 needs achievementPanel2 to be 3.
		for(int i = 1; i < _achievementPanel.Length; i++)
		{
			if(EncryptedPlayerPrefs.GetInt("achievementPanel" + i) == i + 1)
				_achievementPanel[i].SetActive(true);
			else
				_achievementPanel[i].SetActive(false);
		}

		camAudioSource = GameObject.Find("Camera").GetComponent<AudioSource>();
		
		if(MenuMgr.isBgSound)
		{
			camAudioSource.enabled = true;
			camAudioSource.clip = _bgSound;
			camAudioSource.Play();
		}
		else
		{
			camAudioSource.enabled = false;
			camAudioSource.clip = null;
		}
	}

	void OnGUI()
	{
		bestTotalKill.text = yourBestTotal.ToString() + "  kills";
	}

	void OnClickBack()
	{
		Application.LoadLevel("1_equipScene");
	}

	void OnClickGamePlay()
	{
		EquipMgr.isStoryMode = false;
		Application.LoadLevel("2_survivalMode");
	}
}
