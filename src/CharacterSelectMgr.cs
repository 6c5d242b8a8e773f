using UnityEngine;

/// <summary>
/// Drives the character select screen. Positions 0-2 of characterArr are free and 3-9 cost coins.
/// The save key "OpenCharacter" + n uses the same n as the array position, so characterArr must
/// keep at least 10 entries in this order.
/// </summary>
public class CharacterSelectMgr : MonoBehaviour
{
	//---------------------常量---------------------------
	private const string CHARACTER_KEY	= "CHARACTER_KEY";
	//---------------------变量---------------------------
	private float _width;		
	private float _height;
    public GameObject _charaSoundObj;
    public Font _font;
	public static int characterNumber	= 1;
    private int index				= 0;
	public GameObject _nextBtn;
    public GameObject _buyBtn;
    public GameObject _Popup;
    public GameObject _purchasePanel;
    public GameObject _notEnoughPanel;
    public GameObject[] characterArr;
    public GameObject _lockImg;
    public UISprite[] hiddenCharSprite;
    public GameObject _selectCharacter;
    public UILabel myButter;
    public UILabel openPrice;
    public UILabel charaNameLabel;
    public UILabel priceText;
    public AudioClip _characterBuySound;
    public AudioClip _noButterSound;

    public int huskyPrice       = 200;
    public int ssundeePrice     = 180;
    public int jeromePrice      = 200;
    public int bajanPrice       = 220;
    public int monkeyPrice      = 400;
    public int lionPrice        = 420;
    public int deceptPrice      = 440;

    void Awake ()
    {

    }

	void Start () { 
        // The keys are assigned before any EncryptedPlayerPrefs call in this script, because the
        // unlock writes just below use them.
        EncryptedPlayerPrefs.keys   = new string[] { "KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5" };
		
		_width = Screen.width;
		_height = Screen.height;
		
		if (_selectCharacter == null)
        {
            characterArr[0].SetActive (true);
        }
        // The screen always starts on position 0. That matches index = 0, which OnClickLeft and
        // OnClickRight step from.
        _selectCharacter = characterArr[0];

        // Marks positions 0, 1 and 2 as unlocked on every start, so the free characters never show
        // the lock or buy button.
        for (int i = 0; i < 3; i++)
        {
            EncryptedPlayerPrefs.SetInt("OpenCharacter" + i, 1);
        }
	}
	
	/// <summary>
	/// Converts the selected object into a 1-based number. For example, characterArr[4] gives
	/// characterNumber 5. The value is static, so it outlives this component when the scene
	/// changes. Reading characterArr[9] needs at least 10 entries, or an index error is thrown
	/// every frame.
	/// </summary>
	void Update ()
	{
        if (_selectCharacter == characterArr[0])
        {
            characterNumber = 1;
        }
        if (_selectCharacter == characterArr[1])
        {
            characterNumber = 2;
        }
        if (_selectCharacter == characterArr[2])
        {
            characterNumber = 3;
        }
        if (_selectCharacter == characterArr[3])
        {
            characterNumber = 4;
        }
        if (_selectCharacter == characterArr[4])
        {
            characterNumber = 5;
        }
        if (_selectCharacter == characterArr[5])
        {
            characterNumber = 6;
        }
        if (_selectCharacter == characterArr[6])
        {
            characterNumber = 7;
        }
        if (_selectCharacter == characterArr[7])
        {
            characterNumber = 8;
        }
        if (_selectCharacter == characterArr[8])
        {
            characterNumber = 9;
        }
        if (_selectCharacter == characterArr[9])
        {
            characterNumber = 10;
        }
        OnClickLeft();
        OnClickRight();
    }

    /// <summary>
    /// Opens the purchase popup only when no other panel is open. It also requires _nextBtn to be
    /// hidden, and the navigation methods hide that button only for locked characters.
    /// </summary>
    private void BuyCharacter()
    {
        if (_notEnoughPanel.activeSelf)             // _notEnoughPanel가 활성화 되어 있으면 리턴
        {
            return;
        }

        if (_nextBtn.activeSelf)
        {
            return;
        }

        if (_purchasePanel.activeSelf)              // _purchasePanel가 활성화 되어 있으면 리턴
        {
            return;
        }
        NGUITools.SetActive(_Popup, true);          // 캐릭터 구매 팝업창 활성화
    }

    /// <summary>
    /// Only positions 3-9 can be bought, and each writes the key with its own array position. A
    /// balance exactly equal to the price is enough. For example, 180 coins buying SSUNDEE at 180
    /// leaves 0, and 250 leaves 70. The new balance is saved right after the deduction, so the
    /// stored and in-memory coin counts match.
    /// </summary>
    private void OnClickOK()                        // OK버튼을 클릭 했을 때
    {
        if (_selectCharacter == characterArr[3])     // 허스키 캐릭터가 선택 되어 있을 경우
        {
            if (ButterCoin.Instance().myButter >= huskyPrice)       // 버터의 개수가 캐릭터 가격 이상일경우
            {
                // Unlocks first, then deducts and saves the coins.
                EncryptedPlayerPrefs.SetInt("OpenCharacter3", 1);
                ButterCoin.Instance().myButter -= huskyPrice;
                EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
            }
            else
            {
                NotEnoughPanel();                                   // 잠금 해제 할 수 없는 상태의 경고창 표시            
            }
        }
        if (_selectCharacter == characterArr[4])     // 쓴디 캐릭터가 선택 되어 있을 경우
        {
            if (ButterCoin.Instance().myButter >= ssundeePrice)       // 버터의 개수가 캐릭터 가격 이상일경우
            {
                if (MenuMgr.isEffectSound)
                {
                    audio.PlayOneShot(_characterBuySound);
                }
                EncryptedPlayerPrefs.SetInt("OpenCharacter4", 1);
                ButterCoin.Instance().myButter -= ssundeePrice;
                EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
            }
            else
            {
                NotEnoughPanel();                                   // 잠금 해제 할 수 없는 상태의 경고창 표시            
            }
        }
        if (_selectCharacter == characterArr[5])     // 제롬 캐릭터가 선택 되어 있을 경우
        {
            if (ButterCoin.Instance().myButter >= jeromePrice)       // 버터의 개수가 캐릭터 가격 이상일경우
            {
                if (MenuMgr.isEffectSound)
                {
                    audio.PlayOneShot(_characterBuySound);
                }
                EncryptedPlayerPrefs.SetInt("OpenCharacter5", 1);
                ButterCoin.Instance().myButter -= jeromePrice;
                EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
            }
            else
            {
                NotEnoughPanel();                                   // 잠금 해제 할 수 없는 상태의 경고창 표시            
            }
        }
        if (_selectCharacter == characterArr[6])     // 바잔 캐릭터가 선택 되어 있을 경우
        {
            if (ButterCoin.Instance().myButter >= bajanPrice)       // 버터의 개수가 캐릭터 가격 이상일경우
            {
                if (MenuMgr.isEffectSound)
                {
                    audio.PlayOneShot(_characterBuySound);
                }
                EncryptedPlayerPrefs.SetInt("OpenCharacter6", 1);
                ButterCoin.Instance().myButter -= bajanPrice;
                EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
            }
            else
            {
                NotEnoughPanel();                                   // 잠금 해제 할 수 없는 상태의 경고창 표시            
            }
        }
        if (_selectCharacter == characterArr[7])     // 원숭이 캐릭터가 선택 되어 있을 경우 
        {
            if (ButterCoin.Instance().myButter >= monkeyPrice)       // 버터의 개수가 캐릭터 가격 이상일경우
            {
                if (MenuMgr.isEffectSound)
                {
                    audio.PlayOneShot(_characterBuySound);
                }
                EncryptedPlayerPrefs.SetInt("OpenCharacter7", 1);
                ButterCoin.Instance().myButter -= monkeyPrice;
                EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
            }
            else
            {
                NotEnoughPanel();                                   // 잠금 해제 할 수 없는 상태의 경고창 표시            
            }
        }
        if (_selectCharacter == characterArr[8])     // 사자 캐릭터가 선택 되어 있을 경우 
        {
            if (ButterCoin.Instance().myButter >= lionPrice)       // 버터의 개수가 캐릭터 가격 이상일경우
            {
                if (MenuMgr.isEffectSound)
                {
                    audio.PlayOneShot(_characterBuySound);
                }
                EncryptedPlayerPrefs.SetInt("OpenCharacter8", 1);
                ButterCoin.Instance().myButter -= lionPrice;
                EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
            }
            else
            {
                NotEnoughPanel();                                   // 잠금 해제 할 수 없는 상태의 경고창 표시            
            }
        }
        if (_selectCharacter == characterArr[9])     // 데셉트 캐릭터가 선택 되어 있을 경우 
        {
            if (ButterCoin.Instance().myButter >= deceptPrice)       // 버터의 개수가 캐릭터 가격 이상일경우
            {
                if (MenuMgr.isEffectSound)
                {
                    audio.PlayOneShot(_characterBuySound);
                }
                EncryptedPlayerPrefs.SetInt("OpenCharacter9", 1);
                ButterCoin.Instance().myButter -= deceptPrice;
                EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
            }
            else
            {
                NotEnoughPanel();                                   // 잠금 해제 할 수 없는 상태의 경고창 표시            
            }
        }
        
        // The popup closes whether or not the purchase went through. If coins were short, the
        // warning panel stays open on its own.
        NGUITools.SetActive(_Popup, false);         // 캐릭터 구매 팝업창 비활성화
    }

    /// <summary>
    /// Closes the panels from the top down: the coin purchase panel first, then the warning, then
    /// the buy popup. Each check after a SetActive stops the chain if that panel is still active.
    /// </summary>
    private void OnClickCancel()                    // Cancel버튼을 클릭 했을 때
    {
        NGUITools.SetActive(_purchasePanel, false);
        if (_purchasePanel.activeSelf)              // _purchasePanel가 활성화 되어 있으면 리턴
        {
            return;
        }

        NGUITools.SetActive(_notEnoughPanel, false);
        if (_notEnoughPanel.activeSelf)             // _notEnoughPanel가 활성화 되어 있으면 리턴
        {
            return;
        }
        NGUITools.SetActive(_Popup, false);			// 캐릭터 구매 팝업창 비활성화
    }

    /// <summary>
    /// Shows the not-enough-coins warning with a bounce animation and an optional sound.
    /// </summary>
    private void NotEnoughPanel()                   // 잠금 해제 할 수 없는 상태의 경고창 표시
    {
        // The punch animation is attached before the panel becomes active, so it plays as soon as
        // the panel appears.
        iTween.PunchScale(_notEnoughPanel, iTween.Hash("time", .5, "y", 1, iTween.EaseType.easeInOutBounce, iTween.LoopType.pingPong));
        NGUITools.SetActive(_notEnoughPanel, true);
        if (MenuMgr.isEffectSound)                  // 버튼 사운드가 켜져 있다면
		{
            audio.PlayOneShot(_noButterSound);
		}
    }

    /// <summary>
    /// Lets the warning panel lead straight into the coin purchase panel.
    /// </summary>
    private void PurchaseOfNotEnoughPanel()
    {
        NGUITools.SetActive(_purchasePanel, true);
    }

    /// <summary>
    /// Moves on to equipment selection only when neither the coin purchase panel nor the buy popup
    /// is open.
    /// </summary>
    private void OnClickNext()                      // OnClickNext 버튼을 클릭 했을 할 때
    {							   
        if (_purchasePanel.activeSelf)              // _purchasePanel 가 활성화 되어 있으면 리턴
        {
            return;
        }

        if (_Popup.activeSelf == false)
        {
            Application.LoadLevel("1_equipScene");		        // 장비 선택 스크린으로 넘어간다
        }
    }

    /// <summary>
    /// Returns to the start screen only when no panel or popup is covering it.
    /// </summary>
    private void OnClickBack()                      // OnClickBack 버튼을 클릭 했을 할 때
    {
        if (_purchasePanel.activeSelf || _notEnoughPanel.activeSelf)              // 아래의 object 가 활성화 되어 있으면 리턴
        {
            return;
        }

        if (_Popup.activeSelf == false)
        {
            Application.LoadLevel("0_startScene");               // 스타트 스크린으로 넘어간다
        }
    }

    /// <summary>
    /// Runs on every GUI event, so the coin label always shows the current balance. Name and price
    /// labels are set only for positions 3-9. On positions 0-2 they keep whatever was last written.
    /// </summary>
    private void OnGUI()
    {
        GUIStyle txtStyle       = new GUIStyle();
        txtStyle.fontSize       = 17;
        txtStyle.font           = _font;

        myButter.text           = ButterCoin.Instance().ShowCash();

        if (_selectCharacter == characterArr[3])     // 허스키 캐릭터가 선택 되어 있을 경우
        {
            openPrice.text      = huskyPrice.ToString();
            charaNameLabel.text = "HUSKY";
            priceText.text      = huskyPrice.ToString();
        }
        if (_selectCharacter == characterArr[4])     // 쓴디 캐릭터가 선택 되어 있을 경우
        {
            openPrice.text      = ssundeePrice.ToString();
            charaNameLabel.text = "SSUNDEE";
            priceText.text      = ssundeePrice.ToString();
        }
        if (_selectCharacter == characterArr[5])     // 제롬 캐릭터가 선택 되어 있을 경우
        {
            openPrice.text      = jeromePrice.ToString();
            charaNameLabel.text = "JEROME";
            priceText.text      = jeromePrice.ToString();
        }
        if (_selectCharacter == characterArr[6])     // 바잔 캐릭터가 선택 되어 있을 경우
        {
            openPrice.text      = bajanPrice.ToString();
            charaNameLabel.text = "BAJAN";
            priceText.text      = bajanPrice.ToString();
        }
        if (_selectCharacter == characterArr[7])     // 원숭이 캐릭터가 선택 되어 있을 경우
        {
            openPrice.text      = monkeyPrice.ToString();
            charaNameLabel.text = "MONKEY";
            priceText.text      = monkeyPrice.ToString();
        }
        if (_selectCharacter == characterArr[8])     // 사자 캐릭터가 선택 되어 있을 경우
        {
            openPrice.text      = lionPrice.ToString();
            charaNameLabel.text = "LION";
            priceText.text      = lionPrice.ToString();
        }
        if (_selectCharacter == characterArr[9])     // 데셉트 캐릭터가 선택 되어 있을 경우
        {
            openPrice.text      = deceptPrice.ToString();
            charaNameLabel.text = "DECEPT";
            priceText.text      = deceptPrice.ToString();
        }
    }

    /// <summary>
    /// Opens the coin purchase panel, but not on top of the warning or the buy popup.
    /// </summary>
    private void OnPurchasePanel()                  // 버터 구매 패널
    {
        if (_notEnoughPanel.activeSelf)             // _notEnoughPanel가 활성화 되어 있으면 리턴
        {
            return;
        }

        if (_Popup.activeSelf)                      // _Popup 가 활성화 되어 있으면 리턴
        {
            return;
        }

        NGUITools.SetActive(_purchasePanel, true);  // buy 버튼을 클릭했을 때 구매 패널
    }

    /// <summary>
    /// Leaves the coin purchase panel open while the buy popup is showing.
    /// </summary>
    private void ClosePanel()                       // cancel 버튼을 클릭할 때 
    {
        if (_Popup.activeSelf)                      // _Popup 가 활성화 되어 있으면 리턴
        {
            return;
        }
        NGUITools.SetActive(_purchasePanel, false);
    }

    /// <summary>
    /// Steps one character to the left, ignoring input while any panel or popup is open.
    /// </summary>
    private void OnClickLeft()                      // 캐릭터 좌측 선택 버튼
    {
        if (_notEnoughPanel.activeSelf)             // _notEnoughPanel가 활성화 되어 있으면 리턴
        {
            return;
        }

        if (_Popup.activeSelf)                      // _Popup 가 활성화 되어 있으면 리턴
        {
            return;
        }

        if (_purchasePanel.activeSelf)              // _purchasePanel가 활성화 되어 있으면 리턴
        {
            return;
        }

        index--; 
		
		// Wraps from the first character to position 9. For example, index 0 - 1 = -1 becomes 9.
		if (index < 0)
		{
			index = 9;
		}

        // Hides the character that was on screen before the step. After wrapping to 9, that was
        // position 0; otherwise it is the one just to the right, index + 1.
        if (index == 9)                             // 캐릭터 리프레시
        {
            characterArr[0].SetActive(false);
        }
        else
        {
            characterArr[index + 1].SetActive(false);
        }
        characterArr[index].SetActive(true);
        _selectCharacter = characterArr[index];

        // Reads the saved unlock flag for the new position. Only the value 1 counts as unlocked.
        // The sprite colour and the Next, Buy and lock controls all follow this flag.
        if (EncryptedPlayerPrefs.GetInt("OpenCharacter" + index) == 1)
        {  
            for (int i = 0; i < hiddenCharSprite.Length; i++)        // 열려 있는 캐릭터의 색상을 흰색으로 변경
            {
                hiddenCharSprite[i].color = Color.white;
            }
            NGUITools.SetActive(_nextBtn, true);
            NGUITools.SetActive(_buyBtn, false);
            NGUITools.SetActive(_lockImg, false);
        }
        else
        {
            for (int i = 0; i < hiddenCharSprite.Length; i++)        // 잠겨 있는 캐릭터의 색상을 회색으로 변경
            {
                hiddenCharSprite[i].color = Color.grey;
            }
            NGUITools.SetActive(_nextBtn, false);
            NGUITools.SetActive(_buyBtn, true);
            NGUITools.SetActive(_lockImg, true);
        }
    }

    /// <summary>
    /// Steps one character to the right, with the same panel checks as OnClickLeft.
    /// </summary>
    private void OnClickRight()                     // 캐릭터 우측 선택 버튼
    {
        if (_notEnoughPanel.activeSelf)             // _notEnoughPanel가 활성화 되어 있으면 리턴
        {
            return;
        }

        if (_Popup.activeSelf)                      // _Popup 가 활성화 되어 있으면 리턴
        {
            return;
        }

        if (_purchasePanel.activeSelf)              // _purchasePanel가 활성화 되어 있으면 리턴
        {
            return;
        }

        index++;

        // Wraps past the end of the array back to 0.
        if (index >= characterArr.Length)
        {
            index = 0;
        }

        // After wrapping to 0, the character that was showing is position 9. Otherwise it is index
        // - 1. This assumes the array holds exactly 10 entries.
        if (index == 0)                             // 캐릭터 리프레시
        {
            characterArr[9].SetActive(false);
        }
        else
        {
            characterArr[index - 1].SetActive(false);
        }
        characterArr[index].SetActive(true);
        _selectCharacter = characterArr[index];

        // Applies the same unlock flag rule as OnClickLeft, so both directions leave the controls
        // in the same state.
        if (EncryptedPlayerPrefs.GetInt("OpenCharacter" + index) == 1)
        {
            for (int i = 0; i < hiddenCharSprite.Length; i++)        // 열려 있는 캐릭터의 색상을 흰색으로 변경
            {
                hiddenCharSprite[i].color = Color.white;
            }
            NGUITools.SetActive(_nextBtn, true);
            NGUITools.SetActive(_buyBtn, false);
            NGUITools.SetActive(_lockImg, false);
        }
        else
        {
            for (int i = 0; i < hiddenCharSprite.Length; i++)        // 잠겨 있는 캐릭터의 색상을 회색으로 변경
            {
                hiddenCharSprite[i].color = Color.grey;
            }
            NGUITools.SetActive(_nextBtn, false);
            NGUITools.SetActive(_buyBtn, true);
            NGUITools.SetActive(_lockImg, true);
        }
    }

    /// <summary>
    /// Opens the skin link for the selected character. Each of the 10 positions has its own link,
    /// and nothing opens while a panel or popup is showing.
    /// </summary>
    private void OnClickExportSkin()            // 선택한 캐릭터의 스킨 링크 열기
    {
        if (_notEnoughPanel.activeSelf)         // _notEnoughPanel가 활성화 되어 있으면 리턴
        {
            return;
        }

        if (_Popup.activeSelf)                  // _Popup 가 활성화 되어 있으면 리턴
        {
            return;
        }

        if (_purchasePanel.activeSelf)          // _purchasePanel가 활성화 되어 있으면 리턴
        {
            return;
        }

        if (_selectCharacter == characterArr[0])     // 0 번 캐릭터가 선택 되어 있을 경우 
        {
            Application.OpenURL("https://minecraft.net/profile/skin/remote?url=http://novask.in/7073323.png");
        }
        if (_selectCharacter == characterArr[1])     // 1 번 캐릭터가 선택 되어 있을 경우 
        {
            Application.OpenURL("https://minecraft.net/profile/skin/remote?url=http://novask.in/5069603.png");
        }
        if (_selectCharacter == characterArr[2])     // 2 번 캐릭터가 선택 되어 있을 경우 
        {
            Application.OpenURL("https://minecraft.net/profile/skin/remote?url=http://novask.in/10082062.png");
        }
        if (_selectCharacter == characterArr[3])     // 3 번 캐릭터가 선택 되어 있을 경우 
        {
            Application.OpenURL("https://minecraft.net/profile/skin/remote?url=http://novask.in/20477082.png");
        }
        if (_selectCharacter == characterArr[4])     // 4 번 캐릭터가 선택 되어 있을 경우 
        {
            Application.OpenURL("https://minecraft.net/profile/skin/remote?url=http://novask.in/8301514.png");
        }
        if (_selectCharacter == characterArr[5])     // 5 번 캐릭터가 선택 되어 있을 경우 
        {
            Application.OpenURL("https://minecraft.net/profile/skin/remote?url=http://novask.in/13487304.png");
        }
        if (_selectCharacter == characterArr[6])     // 6 번 캐릭터가 선택 되어 있을 경우 
        {
            Application.OpenURL("https://minecraft.net/profile/skin/remote?url=http://novask.in/5681738.png");
        }
        if (_selectCharacter == characterArr[7])     // 7 번 캐릭터가 선택 되어 있을 경우 
        {
            Application.OpenURL("https://minecraft.net/profile/skin/remote?url=http://novask.in/5989848632524800.png");
        }
        if (_selectCharacter == characterArr[8])     // 8 번 캐릭터가 선택 되어 있을 경우 
        {
            Application.OpenURL("https://minecraft.net/profile/skin/remote?url=http://novask.in/4727273110372352.png");
        }
        if (_selectCharacter == characterArr[9])     // 9 번 캐릭터가 선택 되어 있을 경우 
        {
            Application.OpenURL("https://minecraft.net/profile/skin/remote?url=http://novask.in/6507605891481600.png");
        }
    }
}
