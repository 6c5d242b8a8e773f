/*
 * Drives the stage selection screen. Start resets the sound and prepares the encrypted preference
 * keys. OnGUI reveals each stage panel whose saved unlock value matches its number. The
 * OnClickStage handlers set the static selectStage, but only for panels that are already revealed.
 * Update then shows the one description that matches selectStage on each frame. Because
 * selectStage is static it survives scene loads, and LoadingScript reads it afterward to pick the
 * loading image and the scene.
 */
using UnityEngine;

public class LevelSelectMgr : MonoBehaviour {

    private static int currentStage = 1;
    /// <summary>
    /// Values 1 to 5 index the panel and description arrays at selectStage minus 1; for example, 3
    /// uses index 2.
    /// </summary>
    public static int selectStage  = 1;

    public GameObject _charaSoundObj;
    public Font _font;
    public GameObject[] _stagePanel;
    public GameObject[] _stageDescription;

    public AudioSource camAudioSource;
    public AudioClip _bgSound;
    private float _width;
    private float _height;

    public UILabel myButter;
    private UIGrid uiGrid;
    private int reStaminaTime = 10;
    
    void Start()
    {   
        Mission.isEndAniPlay = false;
        // The five keys must be set before OnGUI calls EncryptedPlayerPrefs.GetInt, so Start sets
        // them first.
        EncryptedPlayerPrefs.keys = new string[5];
        EncryptedPlayerPrefs.keys[0] = "PLACEHOLDER_KEY_0";
        EncryptedPlayerPrefs.keys[1] = "PLACEHOLDER_KEY_1";
        EncryptedPlayerPrefs.keys[2] = "PLACEHOLDER_KEY_2";
        EncryptedPlayerPrefs.keys[3] = "PLACEHOLDER_KEY_3";
        EncryptedPlayerPrefs.keys[4] = "PLACEHOLDER_KEY_4";

        // An object named MainSound that is still present when this screen starts is destroyed, so
        // its audio does not play alongside this screen's music.
        _charaSoundObj = GameObject.Find("MainSound");
        if (_charaSoundObj != null)
        {
            Destroy(_charaSoundObj);
        }
        uiGrid = GameObject.Find("UIGrid").GetComponent<UIGrid>();
        camAudioSource = GameObject.Find("Camera").GetComponent<AudioSource>();

        if (MenuMgr.isBgSound == true)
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

        
        // A selection of 6 or above falls back to stage 1. OnClickStage1 applies this only if the
        // first panel is already active; otherwise selectStage keeps its old value and
        // StageDescription hides every description.
        if (selectStage >= 6)
        {
            OnClickStage1();
        }

        _width = Screen.width;
        _height = Screen.height;

        // Start hides every description, and Update shows the selected one again from the first
        // frame.
        for (int i = 0; i < _stageDescription.Length; i++)
        {
            _stageDescription[i].SetActive(false);
        }
        
    }

    void Update()
    {
        StageDescription();
    }

    void OnClickBack()
    {
        Application.LoadLevel("1_equipScene");
    }

    void OnClickStart()
    {
        Application.LoadLevel("VideoScene");
    }

    /// <summary>
    /// OnGUI can run several times per frame, so the cash label and the unlock checks repeat on
    /// each call. Panels are only switched on here, never off: for example, the stage 4 panel
    /// appears once the key CurrentStage4 holds 4.
    /// </summary>
    void OnGUI()
    {
        GUIStyle _textStyle = new GUIStyle();
        _textStyle.font = _font;
        _textStyle.fontSize = 17;

        myButter.text = ButterCoin.Instance().ShowCash();

        if (EncryptedPlayerPrefs.GetInt("CurrentStage1") == 1)
        {
            _stagePanel[0].SetActive(true);
        }

        if (EncryptedPlayerPrefs.GetInt("CurrentStage2") == 2)
        {
            _stagePanel[1].SetActive(true);
        }

        if (EncryptedPlayerPrefs.GetInt("CurrentStage3") == 3)
        {
            _stagePanel[2].SetActive(true);
        }

        if (EncryptedPlayerPrefs.GetInt("CurrentStage4") == 4)
        {
            _stagePanel[3].SetActive(true);
        }

        if (EncryptedPlayerPrefs.GetInt("CurrentStage5") == 5)
        {
            _stagePanel[4].SetActive(true);
        }
    }

    /// <summary>
    /// Exactly one description is visible when selectStage is 1 to 5; any other value hides all
    /// five.
    /// </summary>
    void StageDescription()
    {
        if (selectStage == 1)
        {
            _stageDescription[0].SetActive(true);
        }
        else
        {
            _stageDescription[0].SetActive(false);
        }

        if (selectStage == 2)
        {
            _stageDescription[1].SetActive(true);
        }
        else
        {
            _stageDescription[1].SetActive(false);
        }

        if (selectStage == 3)
        {
            _stageDescription[2].SetActive(true);
        }
        else
        {
            _stageDescription[2].SetActive(false);
        }

        if (selectStage == 4)
        {
            _stageDescription[3].SetActive(true);
        }
        else
        {
            _stageDescription[3].SetActive(false);
        }

        if (selectStage == 5)
        {
            _stageDescription[4].SetActive(true);
        }
        else
        {
            _stageDescription[4].SetActive(false);
        }
    }

    /// <summary>
    /// A click on an inactive panel is ignored, so these handlers cannot select a stage whose panel
    /// has not been revealed.
    /// </summary>
    void OnClickStage1()
    {
        if (_stagePanel[0].activeSelf == true)
        {
            selectStage = 1;
        }
    }

    void OnClickStage2()
    {
        if (_stagePanel[1].activeSelf == true)
        {
            selectStage = 2;
        }
    }

    void OnClickStage3()
    {
        if (_stagePanel[2].activeSelf == true)
        {
            selectStage = 3;
        }
    }

    void OnClickStage4()
    {
        if (_stagePanel[3].activeSelf == true)
        {
            selectStage = 4;
        }
    }

    void OnClickStage5()
    {
        if (_stagePanel[4].activeSelf == true)
        {
            selectStage = 5;
        }
    }

    /// <summary>
    /// This only sets the story-mode flag; it loads no scene.
    /// </summary>
    void OnClickStartPlay()
    {
        EquipMgr.isStoryMode = true;

    }

}
