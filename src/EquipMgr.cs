/*
 * Runs the equipment screen. On start it shows only the gun slots whose saved purchase record
 * matches their slot index, along with the character chosen earlier. Button messages then open a
 * gun's detail panel, equip it, sell it or load another scene. _blackBG acts as a modal lock: most
 * open and navigation handlers do nothing while it is active, and _blankPopup blocks equipping and
 * ClosePanel while the sell confirmation is up. The selected gun is held in _selectItem, which the
 * view handlers set and OnGUI, EquipItemButton and WeaponSell read. The equipped gun is the static
 * equipNumber, which EquipNumberCheck highlights again every frame.
 */
using UnityEngine;
using System.Collections;

public class EquipMgr : MonoBehaviour
{
	#region Member Field

	public Font _font;
	public GameObject _blackBG, _purchasePanel;
	
	private float _width, _height;
	
	public UILabel myButter;
	public GameObject _equipItemMsg, _notSellMsg;
	public GameObject _modePanel;
	
	
	/// <summary>
	/// Static, so it keeps its value across scene loads; GameMenuMgr.Start reads it to decide
	/// whether to look up the respawn manager.
	/// </summary>
	public static bool isStoryMode = false;
	
	/// <summary>
	/// Detail panels indexed by slot: _gunPanel[i] pairs with _myItemList[i], _sellingPrice[i] and
	/// equipNumber i+1.
	/// </summary>
	public GameObject[] _gunPanel;
	public GameObject _selectItem;
	
	public static int equipNumber;	// 0 : no equip, 1 : normal gun, 2 : good gun, 3 : great gun..
	public GameObject[] _myItemList;		// gun panel object
	
	public GameObject[] _myCharacter;	// my selected character
	
	/// <summary>
	/// Per-slot amount shown as the price label and credited to the balance when that slot is sold.
	/// </summary>
	public int[] _sellingPrice;
	public AudioClip _errorSound, _sellSound, _equipSound;
	public GameObject _blankPopup;
	public UILabel gunNameLabel, gunPriceLabel;
#endregion
	
#region Default Function
	void Start ()
	{
		// The keys must be assigned before any EncryptedPlayerPrefs read below; GameMenuMgr.Start
		// assigns the same array.
		EncryptedPlayerPrefs.keys =  new string[]{"KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3","KEY_PLACEHOLDER_4","KEY_PLACEHOLDER_5"};
		for(int i=0;EncryptedPlayerPrefs.HasKey("BuyItemNumber"+i);i++)
		{
			EncryptedPlayerPrefs.GetInt("BuyItemNumber"+i);
		}
		
		// buy list check
		for(int i = 0; i < 8; i++)
		{
			// A slot counts as owned only when its stored value equals its own index, e.g. slot 3
			// holding 3 is shown, while slot 3 holding 44 after a sale is hidden.
			if(EncryptedPlayerPrefs.GetInt("BuyItemNumber" + i) == i)
				_myItemList[i].SetActive(true);
			else _myItemList[i].SetActive(false);
		}
		
		// my character check
		for(int i = 0; i < _myCharacter.Length; i++)
		{
			// characterNumber is 1-based against this 0-based array, so characterNumber 2 shows
			// _myCharacter[1] and hides the rest.
			if(CharacterSelectMgr.characterNumber == i+1)
				_myCharacter[i].SetActive(true);
			else _myCharacter[i].SetActive(false);
		}
		
		_width = Screen.width;
		_height = Screen.height;
		
		// Starts with no overlay or gun panel open; this only works while _blankPopup is inactive,
		// since ClosePanel returns early otherwise.
		ClosePanel();
		NGUITools.SetActive(_equipItemMsg, false);
		NGUITools.SetActive(_notSellMsg, false);
		
		GunClass iNormalGun = new GunClass(0, "normal gun", 10, 50);
		GunClass iGoodGun = new GunClass(1, "good gun", 14, 90);
		GunClass iGreatGun = new GunClass(2, "great gun", 18, 150);
		GunClass iUltraGun = new GunClass(3, "ultra gun", 22, 180);
	}
	
	void Update()
	{
		// Reapplies the equipped highlight every frame.
		EquipNumberCheck();
	}
#endregion
	
#region Member function
	void OnClickBack()
	{
		if(!_blackBG.activeSelf)
			Application.LoadLevel("1_characterSelectScene");
	}
	
	void OnClickNext()
	{
		if(!_blackBG.activeSelf)
		{
			// With nothing equipped, the caution message plays instead of opening the mode panel;
			// the activeSelf check keeps a second click from starting an overlapping coroutine.
			if(equipNumber == 0)
			{
				if(_equipItemMsg.activeSelf) return;
				StartCoroutine(CautionPopup());
			}
			else
			{
				NGUITools.SetActive(_blackBG, true);
				NGUITools.SetActive(_modePanel, true);
			}
		}
	}
	
	void OnClickStoryMode()
	{
		Application.LoadLevel("1_stageSelectScene");
	}

	void OnClickServivalMode()
	{
		Application.LoadLevel("1_survivalReadyScene");
	}
	
	void OnClickMultiMode()
	{
		Application.LoadLevel("3_multiPlay");
	}

	void OnClickShop()
	{
		if(!_blackBG.activeSelf)
			Application.LoadLevel("1_itemShopScene");
	}
	
	
	// gui
	void OnGUI ()
	{
		GUIStyle thisStyle = new GUIStyle();		
		thisStyle.fontSize = 17;	thisStyle.font = _font;

		// my butter		
		myButter.text = ButterCoin.Instance().ShowCash();

		// Maps the selected panel to its display name and price. When _selectItem matches no
		// panel, as after a sale sets it to null, the labels keep their previous text.
		if(_selectItem == _gunPanel[0])
		{
			gunNameLabel.text = "MP5";
			gunPriceLabel.text = _sellingPrice[0].ToString();
		}
		
		if(_selectItem == _gunPanel[1])
		{
			gunNameLabel.text = "UMP";
			gunPriceLabel.text = _sellingPrice[1].ToString();
		}
		
		if(_selectItem == _gunPanel[2])
		{
			gunNameLabel.text = "Slient Glock";
			gunPriceLabel.text = _sellingPrice[2].ToString();
		}
		
		if(_selectItem == _gunPanel[3])
		{
			gunNameLabel.text = "P90";
			gunPriceLabel.text = _sellingPrice[3].ToString();
		}
		
		if(_selectItem == _gunPanel[4])
		{
			gunNameLabel.text = "Butter DesertEagle";
			gunPriceLabel.text = _sellingPrice[4].ToString();
		}
		
		if(_selectItem == _gunPanel[5])
		{
			gunNameLabel.text = "Butter Shotgun";
			gunPriceLabel.text = _sellingPrice[5].ToString();
		}
		
		if(_selectItem == _gunPanel[6])
		{
			gunNameLabel.text = "Butter TMP";
			gunPriceLabel.text = _sellingPrice[6].ToString();
		}
		
		if(_selectItem == _gunPanel[7])
		{
			gunNameLabel.text = "Butter AK47";
			gunPriceLabel.text = _sellingPrice[7].ToString();
		}
	}
	
	void ClosePanel()
	{
		// While the sell confirmation is up, nothing is closed, so the popup and the panel behind
		// it stay together.
		if(_blankPopup.activeSelf) return;
		
		NGUITools.SetActive(_blackBG, false);
		NGUITools.SetActive(_purchasePanel, false);
		NGUITools.SetActive(_modePanel, false);
		for(int i = 0; i < _gunPanel.Length; i++)
			_gunPanel[i].SetActive(false);
	}
	
	/// <summary>
	/// Unlike ClosePanel, this also hides _blankPopup and is not blocked by it, but it acts only
	/// while the overlay is active.
	/// </summary>
	void CloseAll()
	{
		if(_blackBG.activeSelf)
		{
			NGUITools.SetActive(_blackBG, false);
			NGUITools.SetActive(_purchasePanel, false);
			NGUITools.SetActive(_modePanel, false);
			NGUITools.SetActive(_blankPopup, false);
			for(int i = 0; i < _gunPanel.Length; i++)
				_gunPanel[i].SetActive(false);
		}
	}
	
	IEnumerator CautionPopup ()
	{
		if(MenuMgr.isEffectSound)
			audio.PlayOneShot(_errorSound);
		NGUITools.SetActive(_equipItemMsg, true);
		// Shows the message at full alpha at once, holds it for 2 seconds, fades it out over 1
		// second, then deactivates it.
		TweenAlpha.Begin(_equipItemMsg, 0, 1);
		yield return new WaitForSeconds(2f);
		TweenAlpha.Begin(_equipItemMsg, 1, 0);
		yield return new WaitForSeconds(1f);
		NGUITools.SetActive(_equipItemMsg, false);
	}
	
	//gun panel click
	void NormalGunView()
	{
		// Each of the eight view handlers opens the overlay and its own slot's panel (here slot 0)
		// and records that panel in _selectItem, unless another modal already holds the overlay.
		if(!_blackBG.activeSelf)
		{
			NGUITools.SetActive(_blackBG, true);
			_selectItem = _gunPanel[0];
			_gunPanel[0].SetActive(true);
		}
	}
	
	void GoodGunView()
	{
		if(!_blackBG.activeSelf)
		{
			NGUITools.SetActive(_blackBG, true);
			_selectItem = _gunPanel[1];
			_gunPanel[1].SetActive(true);
		}
	}
	
	void GreatGunView()
	{
		if(!_blackBG.activeSelf)
		{
			NGUITools.SetActive(_blackBG, true);
			_selectItem = _gunPanel[2];
			_gunPanel[2].SetActive(true);
		}
	}
	
	void UltraGunView()
	{
		if(!_blackBG.activeSelf)
		{
			NGUITools.SetActive(_blackBG, true);
			_selectItem = _gunPanel[3];
			_gunPanel[3].SetActive(true);
		}
	}
	
	void GoldNormalGunView()
	{
		if(!_blackBG.activeSelf)
		{
			NGUITools.SetActive(_blackBG, true);
			_selectItem = _gunPanel[4];
			_gunPanel[4].SetActive(true);
		}
	}
	
	void GoldGoodGunView()
	{
		if(!_blackBG.activeSelf)
		{
			NGUITools.SetActive(_blackBG, true);
			_selectItem = _gunPanel[5];
			_gunPanel[5].SetActive(true);
		}
	}
	
	void GoldGreatGunView()
	{
		if(!_blackBG.activeSelf)
		{
			NGUITools.SetActive(_blackBG, true);
			_selectItem = _gunPanel[6];
			_gunPanel[6].SetActive(true);
		}
	}
	
	void GoldUltraGunView()
	{
		if(!_blackBG.activeSelf)
		{
			NGUITools.SetActive(_blackBG, true);
			_selectItem = _gunPanel[7];
			_gunPanel[7].SetActive(true);
		}
	}
	
	void EquipItemButton()
	{
		if(_blankPopup.activeSelf) return;
		if(MenuMgr.isEffectSound)
			audio.PlayOneShot(_equipSound);
		
		// For every owned slot, the selected one gets the highlight sprite and sets equipNumber to
		// its index + 1; every other owned slot is reset to itempanel1_pad. Selecting slot 0 gives
		// equipNumber 1.
		if(_myItemList[0].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(nPanel)").GetComponent<UISprite>();
			if(_selectItem == _gunPanel[0])
			{
				_colorObj.spriteName = "itempanel2_pad";
				equipNumber = 1;
			}
			else _colorObj.spriteName = "itempanel1_pad";
		}
		if(_myItemList[1].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(gPanel)").GetComponent<UISprite>();
			if(_selectItem == _gunPanel[1])
			{
				_colorObj.spriteName = "itempanel2_pad";
				equipNumber = 2;
			}
			else _colorObj.spriteName = "itempanel1_pad";
		}
		if(_myItemList[2].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(GtPanel)").GetComponent<UISprite>();
			if(_selectItem == _gunPanel[2])
			{
				_colorObj.spriteName = "itempanel2_pad";
				equipNumber = 3;
			}
			else _colorObj.spriteName = "itempanel1_pad";
		}
		if(_myItemList[3].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(uPanel)").GetComponent<UISprite>();
			if(_selectItem == _gunPanel[3])
			{
				_colorObj.spriteName = "itempanel2_pad";
				equipNumber = 4;
			}
			else _colorObj.spriteName = "itempanel1_pad";
		}
		if(_myItemList[4].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(G_nPanel)").GetComponent<UISprite>();
			if(_selectItem == _gunPanel[4])
			{
				// Slots 4 to 7 use itempanel3_pad as their highlight, while slots 0 to 3 use
				// itempanel2_pad.
				_colorObj.spriteName = "itempanel3_pad";
				equipNumber = 5;
			}
			else _colorObj.spriteName = "itempanel1_pad";
		}
		if(_myItemList[5].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(G_gPanel)").GetComponent<UISprite>();
			if(_selectItem == _gunPanel[5])
			{
				_colorObj.spriteName = "itempanel3_pad";
				equipNumber = 6;
			}
			else _colorObj.spriteName = "itempanel1_pad";
		}
		if(_myItemList[6].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(G_GtPanel)").GetComponent<UISprite>();
			if(_selectItem == _gunPanel[6])
			{
				_colorObj.spriteName = "itempanel3_pad";
				equipNumber = 7;
			}
			else _colorObj.spriteName = "itempanel1_pad";
		}
		if(_myItemList[7].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(G_uPanel)").GetComponent<UISprite>();
			if(_selectItem == _gunPanel[7])
			{
				_colorObj.spriteName = "itempanel3_pad";
				equipNumber = 8;
			}
			else _colorObj.spriteName = "itempanel1_pad";
		}
		
		// Closes the detail panel and overlay once the equip is applied.
		ClosePanel();
	}
	
	void EquipNumberCheck()
	{
		// Only sets the highlight on the equipped slot and never resets the others; that reset is
		// done in EquipItemButton.
		if(_myItemList[0].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(nPanel)").GetComponent<UISprite>();
			if(equipNumber == 1)
				_colorObj.spriteName = "itempanel2_pad";
		}
		if(_myItemList[1].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(gPanel)").GetComponent<UISprite>();
			if(equipNumber == 2)
				_colorObj.spriteName = "itempanel2_pad";
		}
		if(_myItemList[2].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(GtPanel)").GetComponent<UISprite>();
			if(equipNumber == 3)
				_colorObj.spriteName = "itempanel2_pad";
		}
		if(_myItemList[3].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(uPanel)").GetComponent<UISprite>();
			if(equipNumber == 4)
				_colorObj.spriteName = "itempanel2_pad";
		}
		if(_myItemList[4].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(G_nPanel)").GetComponent<UISprite>();
			if(equipNumber == 5)
				_colorObj.spriteName = "itempanel3_pad";
		}
		if(_myItemList[5].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(G_gPanel)").GetComponent<UISprite>();
			if(equipNumber == 6)
				_colorObj.spriteName = "itempanel3_pad";
		}
		if(_myItemList[6].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(G_GtPanel)").GetComponent<UISprite>();
			if(equipNumber == 7)
				_colorObj.spriteName = "itempanel3_pad";
		}
		if(_myItemList[7].activeSelf)
		{
			UISprite _colorObj = GameObject.Find("Sprite(G_uPanel)").GetComponent<UISprite>();
			if(equipNumber == 8)
				_colorObj.spriteName = "itempanel3_pad";
		}
	}
	
	void OnClickSell()
	{
		// Only opens the confirmation; the sale itself happens in BlankPopupOK.
		NGUITools.SetActive(_blankPopup, true);
	}
	
	void BlankPopupOK()
	{
		// WeaponSell must run first because it reads _selectItem. Its own ClosePanel call returns
		// early while _blankPopup is active, so CloseAll is what actually hides the popup, overlay
		// and panels.
		WeaponSell();
		CloseAll();
	}
	
	void BlankPopupClose()
	{
		NGUITools.SetActive(_blankPopup, false);
	}
	
	void WeaponSell()
	{
		for(int i = 0; i < 8; i++)
		{
			// Finds the slot whose panel is the current selection; when _selectItem is null, no
			// slot matches.
			if(_selectItem == _gunPanel[i])
			{
				
				// Slot 0 cannot be sold: the not-for-sale message is shown and nothing is credited
				// or saved for it.
				if(i == 0)
				{
					if(_notSellMsg.activeSelf) return;
					StartCoroutine(CautionSellMsg());
					return;
				}
				else
				{
					if(MenuMgr.isEffectSound)
						audio.PlayOneShot(_sellSound);
					_myItemList[i].SetActive(false);
					_selectItem = null;
					// Selling the equipped gun unequips it; e.g. selling slot 2 while equipNumber
					// is 3 sets it to 0.
					if(equipNumber == i+1)
						equipNumber = 0;
					// Credits _sellingPrice[i] for the sold slot i.
					if(i == 0)	ButterCoin.Instance().myButter += _sellingPrice[0];
					if(i == 1)	ButterCoin.Instance().myButter += _sellingPrice[1];
					if(i == 2)	ButterCoin.Instance().myButter += _sellingPrice[2];
					if(i == 3)	ButterCoin.Instance().myButter += _sellingPrice[3];
					if(i == 4)	ButterCoin.Instance().myButter += _sellingPrice[4];
					if(i == 5)	ButterCoin.Instance().myButter += _sellingPrice[5];
					if(i == 6)	ButterCoin.Instance().myButter += _sellingPrice[6];
					if(i == 7)	ButterCoin.Instance().myButter += _sellingPrice[7];
					
					ClosePanel();
					// 44 matches no slot index from 0 to 7, so Start hides this slot on the next
					// load.
					EncryptedPlayerPrefs.SetInt("BuyItemNumber"+i, 44);
				}
			}
			// Saves the current balance, including any sale credited above, under the ButterCoin
			// key.
			EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
		}
	}
	
	IEnumerator CautionSellMsg ()
	{
		if(MenuMgr.isEffectSound)
			audio.PlayOneShot(_errorSound);
		NGUITools.SetActive(_notSellMsg, true);
		TweenAlpha.Begin(_notSellMsg, 0, 1);
		yield return new WaitForSeconds(2f);
		TweenAlpha.Begin(_notSellMsg, 1, 0);
		yield return new WaitForSeconds(1f);
		NGUITools.SetActive(_notSellMsg, false);
	}
	
	void OnPurchasePanel()
	{
		// Opens the purchase panel only when no other modal holds the overlay.
		if(!_blackBG.activeSelf)
		{
			NGUITools.SetActive(_blackBG, true);
			NGUITools.SetActive(_purchasePanel, true);
		}
	}
#endregion
}
