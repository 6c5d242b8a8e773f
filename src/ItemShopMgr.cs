/*
 * Runs the weapon shop screen, where the player picks one of eight guns, sees its name and shown
 * price, and buys it with butter coins, with ownership kept in EncryptedPlayerPrefs. The View/Gold
 * handlers set _selectItem and weaponSelect together. Each frame, Update shows the selected gun
 * object, and CheckNormalPanel and CheckGoldPanel hide the rest and swap the panel sprites. Buying
 * goes OnClickBuy, then BlankPopupOK, then OnBuy, which ends in SaveBuyData or NotEnoughPanel. An
 * active _blackBG works as a modal lock: selection, back, buy and purchase-panel clicks do nothing
 * until it is turned off.
 */
using UnityEngine;
using System.Collections;
using System.Threading.Tasks;
using System.Collections.Generic;
using Parse;

public class ItemShopMgr : MonoBehaviour {

	/// <summary>
	/// Values 0 to 7 are indexes into _gunState. Since weaponSelect is a field, it starts at 0
	/// (NORMAL), which matches Start selecting _gunState[0].
	/// </summary>
	enum WEAPONSELECT //판매될 무기
	{
		NONE  = -1,
		NORMAL,
		GOOD,
		GREAT,
		ULTRA,
		GOLD_NORMAL,
		GOLD_GOOD,
		GOLD_GREAT,
		GOLD_ULTRA
	}				

	private const string WEAPON_KEY = "WEAPON_KEY"; 
	
	private WEAPONSELECT  weaponSelect;              

    private ButterCoin   butterCoin;

    public	GameObject  _charaSoundObj;

	public Font       _font;

	public UILabel    myButter;

	public UILabel    gunNameLabel;
	public UILabel    gunPrice;

	/// <summary>
	/// Displayed prices only, indexed like _gunState. OnBuy charges the GunClass prices below, so
	/// both must be kept matching.
	/// </summary>
	public int [] 	  price;

	/// <summary>
	/// Read once in Start. OnBuy and OnGUI read ButterCoin.Instance().myButter directly, so this
	/// copy does not follow purchases.
	/// </summary>
	private int       currentButter;

    public	GameObject 	_notEnoughPanel;
	public	GameObject  _purchasePanel;

	public	GameObject	_blackBG;

	public GameObject  _alreadyPurchase;

	/// <summary>
	/// Index i is gun i everywhere in this class. The selected gun is found by comparing these
	/// references with _selectItem.
	/// </summary>
	public GameObject[]	 _gunState = new GameObject[8];

	/// <summary>
	/// Always one of the _gunState references. The label, panel and purchase checks compare it by
	/// reference, not by name or index.
	/// </summary>
	public  GameObject	_selectItem;


	public	AudioClip   _errorSound;
	public	AudioClip 	_buySound;
	public	AudioClip   _noButterSound;

    private	float		_width;
    private	float		_height;

    private AudioSource mainCamAudio;

	public GameObject _blankPopup;

	public List<GunClass>  guns = new List<GunClass>();                       //# List
	GunClass normal = new GunClass(0, "normal gun", 10, 50);
	GunClass good = new GunClass (1, "good gun", 14, 90);
	GunClass great = new GunClass (2, "great gun", 18, 150);                  // 건클래스에 인스턴스하기
	GunClass ultra = new GunClass (3, "ultra gun", 22, 180);
	GunClass g_normal = new GunClass (4, "g_normal gun", 30, 400);
	GunClass g_good = new GunClass (5, "g_good gun", 35, 470);
	GunClass g_great = new GunClass (6, "g_great gun", 40, 600);
	GunClass g_ultra = new GunClass (7, "g_ultra gun", 45, 800);

    void Start()
    {
		// Set first in Start, so the EncryptedPlayerPrefs reads and writes in OnBuy and
		// SaveBuyData use these keys.
		EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5" };    // 암호화키 

        // 이름이 찾아졌다면 음악 파괴하기 
        _charaSoundObj = GameObject.Find("MainSound");
        
		// Any object named MainSound left from an earlier scene is destroyed. Background sound
		// then comes only from the Camera's AudioSource, switched by MenuMgr.isBgSound.
		if (_charaSoundObj != null) {
           Destroy(_charaSoundObj);
        }

		_selectItem = _gunState [0];

		NGUITools.SetActive (_alreadyPurchase, false);

		// The scene must hold an object named Camera with an AudioSource, otherwise GetComponent
		// is called on null and Start throws.
		mainCamAudio = GameObject.Find ("Camera").GetComponent<AudioSource>();

		if( MenuMgr.isBgSound==true ) {
			mainCamAudio.enabled	=	true;
		}
		else {
			mainCamAudio.enabled	=	false;
		}

		butterCoin = GameObject.Find ("CoinMgr").GetComponent<ButterCoin> ();

		_width  = Screen.width;
		_height = Screen.height;


		currentButter = ButterCoin.Instance ().myButter;

		guns.Add (normal);
		guns.Add (good);
		guns.Add (great);
		guns.Add (ultra);

		GunClass g = guns.Find(n => n.Id == 0);                                 // # List으로 검색 Predicate 활용

	}

    void Update()
    {
		// Only turns the selected gun object on. Turning off the others is left to
		// CheckNormalPanel and CheckGoldPanel, which run after it in the same frame.
		switch( weaponSelect )
		{
		case WEAPONSELECT.NONE:
			for( int i=0; _gunState.Length>i; i++ )
			{
				_gunState[i].SetActive( false );
			}
			break;
		case WEAPONSELECT.NORMAL :
			_gunState[0].SetActive( true );
			break;
		case WEAPONSELECT.GOOD :
			_gunState[1].SetActive( true );
			break;
		case WEAPONSELECT.GREAT :
			_gunState[2].SetActive( true );
			break;
		case WEAPONSELECT.ULTRA :
			_gunState[3].SetActive( true );
			break;
		case WEAPONSELECT.GOLD_NORMAL :
			_gunState[4].SetActive( true );
			break;
		case WEAPONSELECT.GOLD_GOOD :
			_gunState[5].SetActive( true );
			break;
		case WEAPONSELECT.GOLD_GREAT :
			_gunState[6].SetActive( true );
			break;
		case WEAPONSELECT.GOLD_ULTRA :
			_gunState[7].SetActive( true );
			break;
		}

		// Both checks look up their four sprites with GameObject.Find every frame, so renaming one
		// of those objects makes Update throw.
		CheckNormalPanel ();
		CheckGoldPanel ();
	}

    void OnGUI()
    {

        GUIStyle myStyle = new GUIStyle();
        myStyle.fontSize = 17;
        myStyle.font = _font;

		// Refreshed on every GUI event, so a deduction made in OnBuy shows at once.
		myButter.text = ButterCoin.Instance().ShowCash();
		


		// Each comparison is separate. If _selectItem matches no entry, the labels keep their last
		// text. The price shown comes from price[], not from the GunClass that OnBuy charges.
		if( _selectItem == _gunState [0] ) {
			gunNameLabel.text = "MP5";
			gunPrice.text = price[0].ToString();
		}
		if( _selectItem == _gunState [1] ) {
			gunNameLabel.text = "UMP";
			gunPrice.text = price[1].ToString();
		}
		if( _selectItem == _gunState [2] ) {
			gunNameLabel.text = "SalientGlock";
			gunPrice.text = price[2].ToString();
		}
		if( _selectItem == _gunState [3] ) {
			gunNameLabel.text = "P90";
			gunPrice.text = price[3].ToString();
		}
		if( _selectItem == _gunState [4] ) {
			gunNameLabel.text = "Butter DesertEagle";
			gunPrice.text = price[4].ToString();
		}
		if( _selectItem == _gunState [5] ) {
			gunNameLabel.text = "Butter Shotgun";
			gunPrice.text = price[5].ToString();
		}
		if( _selectItem == _gunState [6] ) {
			gunNameLabel.text = "Butter TMP";
			gunPrice.text = price[6].ToString();
		}
		if( _selectItem == _gunState [7] ) {
			gunNameLabel.text = "Butter AK47";
			gunPrice.text = price[7].ToString();
		}


	}

	/// <summary>
	/// For each of the four normal guns, the selected one gets the itempanel2_pad sprite and stays
	/// active. Each other one is set inactive with itempanel1_pad.
	/// </summary>
	void CheckNormalPanel()
	{
		UISprite normalPanel = GameObject.Find ("Sprite(nPanel)").GetComponent<UISprite>();
		UISprite goodPanel = GameObject.Find ("Sprite(gPanel)").GetComponent<UISprite>();
		UISprite greatPanel = GameObject.Find ("Sprite(GtPanel)").GetComponent<UISprite> ();
		UISprite ultraPanel = GameObject.Find ("Sprite(uPanel)").GetComponent<UISprite> ();

		if( _selectItem == _gunState[0] ) {
			normalPanel.spriteName = "itempanel2_pad";
		}
		else{
			_gunState[0].SetActive( false );
			normalPanel.spriteName = "itempanel1_pad";
		}

		if( _selectItem == _gunState [1] ) {
			goodPanel.spriteName = "itempanel2_pad";
		}
		else{
			_gunState[1].SetActive( false );
			goodPanel.spriteName = "itempanel1_pad";
		}

		if( _selectItem == _gunState [2] ) {
			greatPanel.spriteName = "itempanel2_pad";
		}
		else{
			_gunState[2].SetActive( false );
			greatPanel.spriteName = "itempanel1_pad";
		}

		if( _selectItem == _gunState [3] ) {
			ultraPanel.spriteName = "itempanel2_pad";
		}
		else{
			_gunState[3].SetActive( false );
			ultraPanel.spriteName = "itempanel1_pad";
		}

	}

	/// <summary>
	/// Same as CheckNormalPanel for indexes 4 to 7, but the selected gold gun gets itempanel3_pad.
	/// </summary>
	void CheckGoldPanel()
	{
		UISprite g_normalPanel = GameObject.Find ("Sprite(G_nPanel)").GetComponent<UISprite>();
		UISprite g_goodPanel = GameObject.Find ("Sprite(G_gPanel)").GetComponent<UISprite> ();
		UISprite g_greatPanel = GameObject.Find ("Sprite(G_GtPanel)").GetComponent<UISprite> ();
		UISprite g_ultraPanel = GameObject.Find ("Sprite(G_uPanel)").GetComponent<UISprite> ();

		if( _selectItem == _gunState [4] ) {
			g_normalPanel.spriteName = "itempanel3_pad";
		}
		else{
			_gunState[4].SetActive( false );
			g_normalPanel.spriteName = "itempanel1_pad";
		}

		if( _selectItem == _gunState [5] ) {
			g_goodPanel.spriteName = "itempanel3_pad";
		}
		else{
			_gunState[5].SetActive( false );
			g_goodPanel.spriteName = "itempanel1_pad";
		}
		
		if( _selectItem == _gunState [6] ) {
			g_greatPanel.spriteName = "itempanel3_pad";
		}
		else{
			_gunState[6].SetActive( false );
			g_greatPanel.spriteName = "itempanel1_pad";
		}
		
		if( _selectItem == _gunState [7] ) {
			g_ultraPanel.spriteName = "itempanel3_pad";
		}
		else{
			_gunState[7].SetActive( false );
			g_ultraPanel.spriteName = "itempanel1_pad";
		}
	}


    /// <summary>
    /// Ignored while the dim background is on, so any open popup or panel has to be closed first.
    /// </summary>
    void OnClickBack()
    {
        if (!_blackBG.activeSelf)
        {
            Application.LoadLevel("1_equipScene");
        }
    }

	/// <summary>
	/// Only opens the confirmation popup. Coins are checked and charged later, in OnBuy, after
	/// BlankPopupOK.
	/// </summary>
	void OnClickBuy(){

		if (!_blackBG.activeSelf) {//블랙 패널이 활성화되어있지 않으면 구입하기 클릭 가능 

			NGUITools.SetActive( _blackBG, true );
			NGUITools.SetActive( _blankPopup, true );

		}

	}

	/// <summary>
	/// Confirm button of the popup. It hides the popup and the dim background, then runs the
	/// purchase, whose not-enough panel dims the background again.
	/// </summary>
	void BlankPopupOK(){

		BlankPopupClose ();
		OnBuy ();

	}

	/// <summary>
	/// Turns off the popup and the background together, which lifts the modal lock.
	/// </summary>
	void BlankPopupClose(){

		NGUITools.SetActive( _blackBG, false );
		NGUITools.SetActive( _blankPopup, false );

	}

	/// <summary>
	/// First checks ownership: gun i counts as owned when the key "BuyItemNumber"+i holds i, the
	/// value SaveBuyData writes. If so, it shows the already-owned popup and charges nothing.
	/// </summary>
	void OnBuy()
    {
			for(int i=0;  i<8; i++)        //사려고 선택한 무기가   
			{ if( (_selectItem== _gunState[i]) && EncryptedPlayerPrefs.GetInt("BuyItemNumber"+i)==i ) { //   보유 넘버가 i 이면 
					
					// While the fade from an earlier AlreadyPopup is still running, a second click
					// returns here and does not start another coroutine.
					if( _alreadyPurchase.activeSelf){     //이미 페이드 인이 실행중이면 실행하지 않음
						return;
					}
					StartCoroutine(AlreadyPopup());       //이미 보유중인 무기 딜레이 팝업
					return;
				}
			}

		// The check uses >=, so a balance equal to the price is enough and leaves zero. The coins
		// are taken off before SaveBuyData, so the saved balance is the reduced one.
		if ( _selectItem==_gunState[0] ) {                 //사려고 한 무기가 0번이고
			if ( ButterCoin.Instance().myButter >= normal.Price ) {    //내 버터가  normal의 가격보다 많으면 

				ButterCoin.Instance().myButter -= normal.Price;		//내 버터는 normal의 가격만큼 뺀다
				SaveBuyData();
			}
			else {
				NotEnoughPanel();                                   // 돈 부족 패널이 보인다
			}		
		}

		if ( _selectItem==_gunState[1] ) {                 //사려고 한 무기가 1번이고
			if ( ButterCoin.Instance().myButter >= good.Price ) {
				
				ButterCoin.Instance().myButter -= good.Price;		
				SaveBuyData();                                      
			}
			else {
				NotEnoughPanel();                                   
			}		
		}

		if ( _selectItem==_gunState[2] ) {                 //사려고 한 무기가 2번이고
			if ( ButterCoin.Instance().myButter >= great.Price ) {
				
				ButterCoin.Instance().myButter -= great.Price;		
				SaveBuyData();                                     
			}
			else {
				NotEnoughPanel();                                   
			}		
		}
		if ( _selectItem==_gunState[3] ) {                 //사려고 한 무기가 3번이고
			if ( ButterCoin.Instance().myButter >= ultra.Price ) {
				
				ButterCoin.Instance().myButter -= ultra.Price;		
				SaveBuyData();                                     
			}
			else {
				NotEnoughPanel();                                   
			}		
		}
		if ( _selectItem==_gunState[4] ) {                 //사려고 한 무기가 4번이고
			if ( ButterCoin.Instance().myButter >= g_normal.Price ) {
							
				ButterCoin.Instance().myButter -= g_normal.Price;
				SaveBuyData();
			}
			else {
				NotEnoughPanel();                                   // 돈 부족 패널이 보인다
			}		
		}
		
		if ( _selectItem==_gunState[5] ) {                 //사려고 한 무기가 5번이고
			if ( ButterCoin.Instance().myButter >= g_good.Price ) {
					
				ButterCoin.Instance().myButter -= g_good.Price;		
				SaveBuyData();
			}
			else {
				NotEnoughPanel();                                   // 돈 부족 패널이 보인다
			}		
		}
		
		if ( _selectItem==_gunState[6] ) {                 //사려고 한 무기가 6번이고
			if ( ButterCoin.Instance().myButter >= g_great.Price ) {
						
				ButterCoin.Instance().myButter -= g_great.Price;		
				SaveBuyData();                                     
			}
			else {
				NotEnoughPanel();                                   
			}		
		}

		if ( _selectItem==_gunState[7] ) {                 //사려고 한 무기가 7번이고
			if ( ButterCoin.Instance().myButter >= g_ultra.Price ) {
						
				ButterCoin.Instance().myButter -= g_ultra.Price;		
				SaveBuyData();                                     
			}
			else {
				NotEnoughPanel();         
			}		
		}

    }



    /// <summary>
    /// The popup appears at full alpha at once (duration 0) and stays for 2 seconds. It then fades
    /// out over 1 second and is turned off, about 3 seconds in all. OnBuy's activeSelf guard relies
    /// on it staying active for that whole time.
    /// </summary>
    IEnumerator AlreadyPopup() { // 구입한 무기를 중복으로 구입시 " 이미 구입하셨습니다." 팝업

		if( MenuMgr.isEffectSound==true ) {
			// The audio shortcut needs an AudioSource on this GameObject. The same holds for
			// SaveBuyData and NotEnoughPanel.
			audio.PlayOneShot( _errorSound );
		}

		NGUITools.SetActive ( _alreadyPurchase, true );
		TweenAlpha.Begin ( _alreadyPurchase, 0, 1 );

		yield return new WaitForSeconds(2);
		TweenAlpha.Begin ( _alreadyPurchase, 1, 0 );

		yield return new WaitForSeconds(1);
		NGUITools.SetActive ( _alreadyPurchase, false );

	}
	
	/// <summary>
	/// Saves the new balance under ButterCoin, then marks the selected gun as owned by storing its
	/// index under its own key. Example: buying _gunState[5] writes BuyItemNumber5 = 5, which
	/// OnBuy's first loop then sees as owned.
	/// </summary>
	void SaveBuyData()
	{
		if( MenuMgr.isEffectSound==true ) {
			audio.PlayOneShot( _buySound );
		}
		EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);


		if( _selectItem==_gunState[0] ) {
		
						EncryptedPlayerPrefs.SetInt("BuyItemNumber0", 0); //0번 보유 넘버 만들기
				}
		
				if( _selectItem==_gunState[1] ) {
				
						EncryptedPlayerPrefs.SetInt("BuyItemNumber1", 1);  //1번 보유넘버 만들기
				}
		
				if( _selectItem==_gunState[2] ) {
		
						EncryptedPlayerPrefs.SetInt("BuyItemNumber2", 2);     //2번 보유넘버 만들기
				}

				if( _selectItem==_gunState[3] ) {
					
					EncryptedPlayerPrefs.SetInt("BuyItemNumber3", 3);     //3번 보유넘버 만들기
				}

				if( _selectItem==_gunState[4] ) {
					
					EncryptedPlayerPrefs.SetInt("BuyItemNumber4", 4);     //4번 보유넘버 만들기
				}

				if( _selectItem==_gunState[5] ) {
					
					EncryptedPlayerPrefs.SetInt("BuyItemNumber5", 5);     //5번 보유넘버 만들기
				}

				if( _selectItem==_gunState[6] ) {
					
					EncryptedPlayerPrefs.SetInt("BuyItemNumber6", 6);     //6번 보유넘버 만들기
				}

				if( _selectItem==_gunState[7] ) {
					
					EncryptedPlayerPrefs.SetInt("BuyItemNumber7", 7);     //7번 보유넘버 만들기
				}


	}


	/// <summary>
	/// Each call builds a new User ParseObject with the Facebook user id and a weapon field named
	/// after the number. Example: weaponNum 3 sets weapon3 = 3. SaveAsync runs in the background,
	/// and nothing here waits for the returned task or checks it.
	/// </summary>
	void SavingParseObj(int weaponNum)
	{
		ParseObject test = new ParseObject ("User");

		test ["FBid"] = FB.UserId;
		test ["weapon"+weaponNum] = weaponNum;

		Task testTask = test.SaveAsync ();
	}


	/// <summary>
	/// Turning _blackBG on here sets the modal lock again. Selection, back and buy stay blocked
	/// until OnClickCancel turns it off.
	/// </summary>
	void NotEnoughPanel() {

		iTween.PunchScale(_notEnoughPanel, iTween.Hash("time", 0.5, "y", 1, iTween.EaseType.easeInOutBounce, iTween.LoopType.pingPong)); // 펀치 스케일
		NGUITools.SetActive (_notEnoughPanel, true);

		if( MenuMgr.isEffectSound==true ) {
			audio.PlayOneShot( _noButterSound );
		}

		NGUITools.SetActive (_blackBG, true);

	}

	/// <summary>
	/// Shows the purchase panel without touching the background, so any dimming that NotEnoughPanel
	/// set stays as it is.
	/// </summary>
	void PurchaseOfNotEnoughPanel() { // 배경이 없는 구입창

		NGUITools.SetActive ( _purchasePanel, true );
	
	}

	/// <summary>
	/// Closes both panels and the background in one step. This is the only shown way out of the
	/// not-enough state.
	/// </summary>
	void OnClickCancel() {

		NGUITools.SetActive (_notEnoughPanel, false);
		NGUITools.SetActive ( _purchasePanel, false );
		NGUITools.SetActive (_blackBG, false);

	}

	/// <summary>
	/// Ignored while a modal is open. It sets _selectItem and weaponSelect together so that Update,
	/// OnGUI and the panel checks all agree on one gun. The seven handlers below follow the same
	/// pattern for indexes 1 to 7.
	/// </summary>
	void ViewNormalGunImage() {

		if (!_blackBG.activeSelf) {
			_selectItem = _gunState [0];
			weaponSelect = WEAPONSELECT.NORMAL;
		}
	}

	void ViewGoodGunImage() {
		
		if (!_blackBG.activeSelf) {
			_selectItem = _gunState [1];
			weaponSelect = WEAPONSELECT.GOOD;
		}
	}

	void ViewGreatGunImage() {
		
		if (!_blackBG.activeSelf) {
			_selectItem = _gunState [2];
			weaponSelect = WEAPONSELECT.GREAT;
		}
	}

	void ViewUltraGunImage() {
		
		if (!_blackBG.activeSelf) {
			_selectItem = _gunState [3];
			weaponSelect = WEAPONSELECT.ULTRA;
		}
	}

	void GoldNormalGunImage() {
		
		if (!_blackBG.activeSelf) {
			_selectItem = _gunState [4];
			weaponSelect = WEAPONSELECT.GOLD_NORMAL;
		}
	}

	void GoldGoodGunImage() {
		
		if (!_blackBG.activeSelf) {
			_selectItem = _gunState [5];
			weaponSelect = WEAPONSELECT.GOLD_GOOD;
		}
	}

	void GoldGreatGunImage() {
		
		if (!_blackBG.activeSelf) {
			_selectItem = _gunState [6];
			weaponSelect = WEAPONSELECT.GOLD_GREAT;
		}
	}

	void GoldUltraGunImage() {
		
		if (!_blackBG.activeSelf) {
			_selectItem = _gunState [7];
			weaponSelect = WEAPONSELECT.GOLD_ULTRA;
		}
	}

	/// <summary>
	/// The guard stops a second click from reopening the panel while the background is already on.
	/// </summary>
	void OnPurchasePanel() {

		if (!_blackBG.activeSelf) {
			NGUITools.SetActive (_blackBG, true);
			NGUITools.SetActive ( _purchasePanel, true );
		}
	}


}
