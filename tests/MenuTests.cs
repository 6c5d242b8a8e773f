/*
 * Walks the menu scenes from the start screen through character select, the shops, equipment,
 * stage select, the cutscene and loading, and checks what is shown, heard and saved. Each test
 * starts a Game at a scene, taps buttons by name through Run and reads the results from object
 * lookups, UI sprites and labels. It also reads the ButterCoin singleton and EncryptedPlayerPrefs.
 * A hidden button reports that it is hidden instead of acting, and a scene change appears in the
 * log as a "level loaded" line. Saved values carry into a new Game when its constructor is given a
 * copy of PlayerPrefs.values, as the last test does.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static GameObject Find(string name) => GameObject.Find(name);
    static bool On(string name) => GameObject.Find(name) != null;
    static string SpriteOf(string name) => Find(name).GetComponent<UISprite>().spriteName;
    static float SpriteOfFill(string name) => Find(name).GetComponent<UISprite>().fillAmount;
    static string Text(string name) => Find(name).GetComponent<UILabel>().text;
    /// <summary>
    /// The in-memory coin count, checked against the saved "ButterCoin" value to show that both
    /// move together.
    /// </summary>
    static int Coins() => ButterCoin.Instance().myButter;
    static bool Has<T>() where T : Component => Engine.objects.Any(g => g.GetComponent<T>() != null);

    [Fact]
    public void StartMenuSettingsSoundAndSensitivityWithButtonsBlockedBehindThePopup()
    {
        var game = new Game();
        string log = game.Start("0_startScene");
        Assert.Contains("screen set to 1024x768", log);
        Assert.Contains("music menu_music plays on Camera", log);
        // The start screen also draws a box with a date and time.
        Assert.Matches(@"box: \d{4}-\d\d-\d\d \d\d:\d\d", log);
        Assert.False(On("SettingPopup"));
        game.Run("tap GameSetting");
        // While the settings popup and its black backdrop are up, the Play and Shop taps load
        // nothing.
        Assert.True(On("SettingPopup") && On("UI Root/BlackBG"));
        Assert.DoesNotContain("level loaded", game.Run("tap OnClickPlay") + game.Run("tap OnClickShop"));

        // With both switches off, both show soundoff_pad and the camera's AudioSource is disabled;
        // turning music back on restarts menu_music.
        game.Run("tap OnOffBgSound");
        game.Run("tap OnOffEffectSound");
        Assert.Equal("soundoff_pad", SpriteOf("BGSound"));
        Assert.Equal("soundoff_pad", SpriteOf("EffectSound"));
        Assert.False(Find("Camera").GetComponent<AudioSource>().enabled);
        Assert.Contains("music menu_music plays on Camera", game.Run("tap OnOffBgSound"));
        Assert.Equal("soundon_pad", SpriteOf("BGSound"));
        Assert.True(Find("Camera").GetComponent<AudioSource>().enabled);

        // Sensitivity starts at 0.5, and six fast taps leave it at 1. One slow tap takes 0.1 off,
        // giving 0.9, which is saved as "aimSens" and shown as the bar fill.
        Assert.Equal(0.5f, MenuMgr.aim_sensitivity);
        for (int i = 0; i < 6; i++) game.Run("tap OnClickFastBtn");
        Assert.Equal(1f, MenuMgr.aim_sensitivity);
        Assert.Equal(1f, SpriteOfFill("Sprite(Sensi_bar)"));
        game.Run("tap OnClickSlowBtn");
        Assert.Equal(0.9f, EncryptedPlayerPrefs.GetFloat("aimSens"), 3);
        Assert.Equal(0.9f, SpriteOfFill("Sprite(Sensi_bar)"), 3);

        // Closing the popup also removes the backdrop, and the shop then loads.
        game.Run("tap BackBtn");
        Assert.False(On("SettingPopup") || On("UI Root/BlackBG"));
        Assert.Contains("level loaded: 1_itemShopScene", game.Run("tap OnClickShop"));
    }

    [Fact]
    public void MenuMusicPlaysOnceAcrossScenesFollowsTheSoundSwitchAndIsRemovedByTheMenus()
    {
        var game = new Game();
        game.Start("0_startScene");
        // Play moves to character select, where a MainSound object starts menu_bgm.
        Assert.Contains("music menu_bgm plays on MainSound", game.Run("tap OnClickPlay"));
        AudioSource music = Find("MainSound").GetComponent<AudioSource>();
        Assert.True(music.enabled);

        // After the next scene the first MainSound, with the same AudioSource, is still there and
        // active. The new scene's copy stays inactive, so the music plays only once.
        game.Run("tap OnClickNext");
        var copies = Engine.objects.Where(g => g.name == "MainSound").ToList();
        Assert.Equal(2, copies.Count);
        Assert.True(copies[0].activeSelf && copies[0].GetComponent<AudioSource>() == music);
        Assert.False(copies[1].activeSelf);
        // Clearing isBgSound disables the music within one 0.02 s step.
        MenuMgr.isBgSound = false;
        game.Run("wait 0.02");
        Assert.False(music.enabled);

        game.Run("tap NormalGunView");
        game.Run("tap EquipItemButton");
        game.Run("tap OnClickNext");
        // Stage select for story mode removes MainSound and leaves the camera's AudioSource off;
        // going back to equipment starts menu_bgm again.
        game.Run("tap OnClickStoryMode");
        Assert.Equal("1_stageSelectScene", Application.loadedLevelName);
        Assert.False(On("MainSound"));
        Assert.False(Find("Camera").GetComponent<AudioSource>().enabled);
        string log = game.Run("tap OnClickBack");
        Assert.Contains("level loaded: 1_equipScene", log);
        Assert.Contains("music menu_bgm plays on MainSound", log);
    }

    [Fact]
    public void CharacterSelectWrapsBuysWithEnoughCoinsAndRefusesTooFew()
    {
        var game = new Game();
        EncryptedPlayerPrefs.SetInt("ButterCoin", 250);
        // The scene reads the 250 coins saved before Start.
        game.Start("1_characterSelectScene");
        Assert.Equal(1, CharacterSelectMgr.characterNumber);
        Assert.True(On("NextBtn") && !On("LockImg"));
        // Left from character 1 wraps to 10, shown as Character9, so the object index is the
        // number minus one.
        game.Run("tap OnClickLeft");
        Assert.Equal(10, CharacterSelectMgr.characterNumber);
        Assert.True(On("UI Root/Character9") && !On("UI Root/Character0"));
        // A locked character shows a lock, a buy button and a grey sprite, and its Next button is
        // hidden.
        Assert.True(On("LockImg") && On("BuyBtn") && !On("NextBtn"));
        Assert.Equal(Color.grey, Find("UI Root/Character9/Sprite(Character)").GetComponent<UISprite>().color);
        Assert.Equal("DECEPT", Text("Label(CharaName)"));
        Assert.Contains("the OnClickNext button is hidden", game.Run("tap OnClickNext"));
        // Four right taps go 10 → 1 → 2 → 3 → 4, wrapping the other way.
        for (int i = 0; i < 4; i++) game.Run("tap OnClickRight");
        Assert.Equal(4, CharacterSelectMgr.characterNumber);
        Assert.Equal("HUSKY", Text("Label(CharaName)"));
        Assert.Equal("200", Text("Label(OpenPrice)"));
        Assert.Contains("open url https://", game.Run("tap OnClickExportSkin"));

        // While the buy popup is open a Left tap is ignored. OK then pays 200 of the 250, saves 50
        // coins and OpenCharacter3 = 1 for character 4, and closes the popup.
        game.Run("tap BuyCharacter");
        Assert.True(On("Popup"));
        game.Run("tap OnClickLeft");
        Assert.Equal(4, CharacterSelectMgr.characterNumber);
        game.Run("tap OnClickOK");
        Assert.Equal(50, Coins());
        Assert.Equal(50, EncryptedPlayerPrefs.GetInt("ButterCoin"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("OpenCharacter3"));
        Assert.True(On("NextBtn") && !On("LockImg") && !On("Popup"));
        Assert.Equal("50", Text("Label(MyButter)"));

        // Character 5 costs more than the 50 left, so OK plays no_butter, opens NotEnoughPanel and
        // saves no unlock.
        game.Run("tap OnClickRight");
        game.Run("tap BuyCharacter");
        Assert.Contains("sound no_butter", game.Run("tap OnClickOK"));
        Assert.True(On("NotEnoughPanel") && !On("Popup"));
        Assert.Equal(50, Coins());
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("OpenCharacter4"));
        // While that panel is up, Back loads nothing and Left leaves the character at 5.
        Assert.DoesNotContain("level loaded", game.Run("tap OnClickBack"));
        game.Run("tap OnClickLeft");
        Assert.Equal(5, CharacterSelectMgr.characterNumber);
        game.Run("tap PurchaseOfNotEnoughPanel");
        Assert.True(On("PurchasePanel"));
        game.Run("tap OnClickCancel");
        Assert.False(On("PurchasePanel") || On("NotEnoughPanel") || On("Popup"));

        // Back on character 4, now owned, Next leads to equipment, which shows Model3.
        game.Run("tap OnClickLeft");
        Assert.Contains("level loaded: 1_equipScene", game.Run("tap OnClickNext"));
        game.Run("wait 0.02");
        Assert.True(On("Model3") && !On("Model0"));
    }

    [Fact]
    public void CoinPacksAskTheStoreChosenAtAwakeAndAreNeverPaid()
    {
        var game = new Game();
        EncryptedPlayerPrefs.SetInt("ButterCoin", 100);
        game.Start("1_characterSelectScene");
        // Pack buttons stay hidden until the purchase panel opens, and opening it starts billing.
        Assert.Contains("the OnePack button is hidden", game.Run("tap OnePack"));
        Assert.Contains("billing: init", game.Run("tap OnPurchasePanel"));
        // Asking for a pack only logs the request and nothing is paid, so the coins stay 100 both
        // in memory and saved.
        Assert.Contains($"billing: purchase asked for {PurchaseMgr.ANDROID_THREE_PACK}, not paid", game.Run("tap ThreePack"));
        game.Run("wait 1");
        Assert.Equal(100, Coins());
        Assert.Equal(100, EncryptedPlayerPrefs.GetInt("ButterCoin"));

        game = new Game();
        // The store is chosen at Awake, so the flag is set before Start; on the Amazon path the
        // panel asks for item data and never touches billing.
        PurchaseMgr.isAmazonPlatform = true;
        game.Start("1_equipScene");
        string log = game.Run("tap OnPurchasePanel");
        Assert.Contains("store: item data asked for " + PurchaseMgr.AMAZON_ONE_PACK, log);
        Assert.DoesNotContain("billing", log);
        log = game.Run("tap EightPack");
        Assert.Contains($"store: purchase asked for {PurchaseMgr.AMAZON_EITHGTY_PACK}, not paid", log);
        Assert.Contains("store: user id asked", log);
        // This Game starts without saved coins, so the count is 0.
        Assert.Equal(0, Coins());
    }

    [Fact]
    public void GunShopBuysWhenCoinsCoverThePriceAndRefusesOwnedOrUnaffordableGuns()
    {
        var game = new Game();
        EncryptedPlayerPrefs.SetInt("ButterCoin", 200);
        game.Start("1_itemShopScene");
        // "show Camera" reports the camera's audio clip and whether it is playing.
        Assert.Contains("audio shop_music playing", game.Run("show Camera"));
        Assert.Equal("MP5", Text("Label(GunName)"));
        Assert.Equal("50", Text("Label(GunPrice)"));
        // The shop opens on MP5 at 50, with its panel lit as itempanel2_pad.
        Assert.Equal("itempanel2_pad", SpriteOf("Sprite(nPanel)"));
        // MP5 is already owned: the popup blocks Back, and OK plays error and shows
        // AlreadyPurchase, which is gone within 3 s.
        game.Run("tap OnClickBuy");
        Assert.True(On("BuyPopup") && On("UI Root/BlackBG"));
        Assert.DoesNotContain("level loaded", game.Run("tap OnClickBack"));
        Assert.Contains("sound error", game.Run("tap BlankPopupOK"));
        Assert.True(On("AlreadyPurchase") && !On("BuyPopup"));
        game.Run("wait 3");
        Assert.False(On("AlreadyPurchase"));

        // Choosing SalientGlock lights its panel and sets MP5's panel back to itempanel1_pad.
        game.Run("tap ViewGreatGunImage");
        Assert.Equal("SalientGlock", Text("Label(GunName)"));
        Assert.Equal("150", Text("Label(GunPrice)"));
        Assert.True(On("Gun2") && !On("Gun0"));
        Assert.Equal("itempanel2_pad", SpriteOf("Sprite(GtPanel)"));
        Assert.Equal("itempanel1_pad", SpriteOf("Sprite(nPanel)"));
        game.Run("tap OnClickBuy");
        // Worked: 200 − 150 = 50 coins, saved as well, and BuyItemNumber2 is stored as 2.
        Assert.Contains("sound buy", game.Run("tap BlankPopupOK"));
        Assert.Equal(50, Coins());
        Assert.Equal(50, EncryptedPlayerPrefs.GetInt("ButterCoin"));
        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("BuyItemNumber2"));
        Assert.Equal("50", Text("Label(MyButter)"));

        // GoldUltra costs more than the 50 left, so nothing is bought and BuyItemNumber7 is never
        // written.
        game.Run("tap GoldUltraGunImage");
        game.Run("tap OnClickBuy");
        Assert.Contains("sound no_butter", game.Run("tap BlankPopupOK"));
        Assert.True(On("NotEnoughPanel"));
        Assert.Equal(50, Coins());
        Assert.False(EncryptedPlayerPrefs.HasKey("BuyItemNumber7"));
        // Back is blocked while the NotEnoughPanel or the PurchasePanel is up. Only after both are
        // cancelled does it load equipment, which then lists the new Item2.
        Assert.DoesNotContain("level loaded", game.Run("tap OnClickBack"));
        game.Run("tap OnClickCancel");
        game.Run("tap OnPurchasePanel");
        Assert.DoesNotContain("level loaded", game.Run("tap OnClickBack"));
        game.Run("tap OnClickCancel");
        Assert.Contains("level loaded: 1_equipScene", game.Run("tap OnClickBack"));
        game.Run("wait 0.02");
        Assert.True(On("Item2") && !On("Item1"));

        // With background sound switched off at the start screen, the shop's music is off too.
        game.Start("0_startScene");
        foreach (string tap in new[] { "GameSetting", "OnOffBgSound", "BackBtn", "OnClickShop" }) game.Run("tap " + tap);
        Assert.Contains("audio shop_music off", game.Run("show Camera"));
    }

    [Fact]
    public void EquipmentEquipsSellsAndOpensTheModePanelOnlyWithAGun()
    {
        var game = new Game();
        EncryptedPlayerPrefs.SetInt("ButterCoin", 100);
        // A saved BuyItemNumber5 makes gun 5 owned, so equipment lists Item5 beside the starting
        // Item0.
        EncryptedPlayerPrefs.SetInt("BuyItemNumber5", 5);
        game.Start("1_equipScene");
        Assert.True(On("Item0") && On("Item5") && !On("Item1") && !On("UI Root/BlackBG"));
        Assert.Equal("100", Text("Label(MyButter)"));
        // Next with no gun equipped plays error and shows EquipItemMsg. The message fades, at
        // alpha 0.3 to 0.7 after 2.5 s, and is gone by 3.1 s.
        Assert.Contains("sound error", game.Run("tap OnClickNext"));
        Assert.True(On("EquipItemMsg") && !On("ModePanel"));
        game.Run("wait 2.5");
        Assert.InRange(Find("EquipItemMsg").GetComponentInChildren<UILabel>().alpha, 0.3f, 0.7f);
        game.Run("wait 0.6");
        Assert.False(On("EquipItemMsg"));

        // Viewing gun 5 opens its panel priced at 235, and Back is blocked while it is open.
        game.Run("tap GoldGoodGunView");
        Assert.True(On("GunPanel5"));
        Assert.Equal("Butter Shotgun", Text("Label(GunName)"));
        Assert.Equal("235", Text("Label(GunPrice)"));
        Assert.DoesNotContain("level loaded", game.Run("tap OnClickBack"));
        // Equipping item 5 sets equipNumber to 6, one above the item index, and lights its panel
        // as itempanel3_pad.
        Assert.Contains("sound equip", game.Run("tap EquipItemButton"));
        Assert.Equal(6, EquipMgr.equipNumber);
        Assert.Equal("itempanel3_pad", SpriteOf("Sprite(G_gPanel)"));
        Assert.False(On("UI Root/BlackBG"));

        game.Run("tap GoldGoodGunView");
        game.Run("tap OnClickSell");
        // Worked: selling adds 235 to 100 for 335, which is saved as well. Selling the equipped
        // gun resets equipNumber to 0, and its item and its view button disappear.
        Assert.Contains("sound sell", game.Run("tap BlankPopupOK"));
        Assert.Equal(335, Coins());
        Assert.Equal(335, EncryptedPlayerPrefs.GetInt("ButterCoin"));
        Assert.Equal(44, EncryptedPlayerPrefs.GetInt("BuyItemNumber5"));
        Assert.Equal(0, EquipMgr.equipNumber);
        Assert.False(On("Item5") || On("SellPopup") || On("UI Root/BlackBG"));
        Assert.Contains("the GoldGoodGunView button is hidden", game.Run("tap GoldGoodGunView"));

        // MP5 shows a sell price of 25 but cannot be sold: OK shows NotSellMsg and the coins stay
        // at 335.
        game.Run("tap NormalGunView");
        Assert.Equal(("MP5", "25"), (Text("Label(GunName)"), Text("Label(GunPrice)")));
        game.Run("tap OnClickSell");
        game.Run("tap BlankPopupOK");
        Assert.True(On("NotSellMsg") && On("Item0"));
        Assert.Equal(335, Coins());

        game.Run("tap NormalGunView");
        game.Run("tap EquipItemButton");
        Assert.Equal(1, EquipMgr.equipNumber);
        // With MP5 equipped, Next opens the mode panel, whose buttons load the multiplayer and
        // survival scenes.
        game.Run("tap OnClickNext");
        Assert.True(On("ModePanel"));
        Assert.Contains("3_multiPlay", game.Run("tap OnClickMultiMode"));
        Assert.Contains("1_survivalReadyScene", game.Run("tap OnClickServivalMode"));
    }

    [Fact]
    public void StageSelectShowsSavedUnlocksLaidOutByTheGridAndChoosesOnlyThem()
    {
        var game = new Game();
        EncryptedPlayerPrefs.SetInt("ButterCoin", 70);
        // The saved CurrentStage3 unlocks stage 3, stage 1 is open without any saved value, and
        // stage 2 stays hidden.
        EncryptedPlayerPrefs.SetInt("CurrentStage3", 3);
        string log = game.Start("1_stageSelectScene");
        Assert.Contains("music stage_select_music plays on Camera", log);
        game.Run("wait 0.02");
        Assert.True(On("Stage1") && On("Stage3") && !On("Stage2"));
        // Stage 3 sits 260 to the right of stage 1.
        Assert.Equal(0f, Find("Stage1").transform.localPosition.x);
        Assert.Equal(260f, Find("Stage3").transform.localPosition.x);
        Assert.Equal("70", Text("Label(MyButter)"));
        Assert.True(On("Description1"));

        // Tapping the locked stage 2 leaves the selection at 1; tapping stage 3 selects it and
        // swaps the description.
        game.Run("tap OnClickStage2");
        Assert.Equal(1, LevelSelectMgr.selectStage);
        game.Run("tap OnClickStage3");
        Assert.Equal(3, LevelSelectMgr.selectStage);
        Assert.True(On("Description3") && !On("Description1"));

        // Using stamina leaves 3, shown as a fill of 3/4 = 0.75, and Start then goes to the
        // cutscene.
        game.Run("tap UseStamina");
        Assert.Equal(3, StaminaScript.currentStamina);
        Assert.Equal(0.75f, Find("Sprite(Stamina)").GetComponent<UISprite>().fillAmount);
        Assert.Contains("level loaded: VideoScene", game.Run("tap OnClickStart"));
    }

    [Fact]
    public void CutsceneShowsTheStagePlaneOffersSkipAfterThreeSecondsAndSkipsOn()
    {
        var game = new Game();
        LevelSelectMgr.selectStage = 2;
        game.Start("VideoScene");
        // Stage 2 shows AnimationPlane2; the skip button appears between 2.9 and 3.1 s and leads
        // to the loading scene.
        Assert.True(On("AnimationPlane2") && !On("AnimationPlane1") && !On("SkipBtn"));
        game.Run("wait 2.9");
        Assert.False(On("SkipBtn"));
        game.Run("wait 0.2");
        Assert.True(On("SkipBtn"));
        Assert.Contains("level loaded: 2_loadingScene", game.Run("tap SkipAnimation"));

        game = new Game();
        LevelSelectMgr.selectStage = 3;
        // With isEndAniPlay set, the skip leads back to stage select instead of to loading.
        Mission.isEndAniPlay = true;
        game.Start("VideoScene");
        Assert.True(On("AnimationPlane3") && !On("AnimationPlane4"));
        Assert.Contains("the SkipAnimation button is hidden", game.Run("tap SkipAnimation"));
        game.Wait(3);
        Assert.Contains("level loaded: 1_stageSelectScene", game.Run("tap SkipAnimation"));
    }

    [Fact]
    public void StoryLoadingShowsTheStageSpriteThenAsksForTheStageScene()
    {
        var game = new Game();
        LevelSelectMgr.selectStage = 5;
        // Loading puts timeScale back from 0 to 1, shows stage 5's sprite and asks for
        // "2_stage4_squid" between 3.4 and 3.6 s.
        Time.timeScale = 0;
        game.Start("2_loadingScene");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("stage5loading_568h", SpriteOf("Sprite(Loading)"));
        Assert.DoesNotContain("2_stage4_squid", game.Run("wait 3.4"));
        Assert.Contains("2_stage4_squid", game.Run("wait 0.2"));
        Assert.True(EquipMgr.isStoryMode);
    }

    [Fact]
    public void SignInFailureIsShownInADialogAndTheLeaderboardButtonOpensTheBoard()
    {
        var game = new Game();
        string log = game.Start("0_startScene");
        // A failed sign-in is shown in a dialog, and the dialog system starts before sign-in is
        // asked for.
        Assert.Matches("dialog: .*: Player auntification failed", log);
        Assert.True(log.IndexOf("native dialogs: init") < log.IndexOf("sign-in asked"));
        // The leaderboard id is read from the manager so that the tap's log can be matched against
        // it.
        var board = Build.Get(Find("GameCenterMgr").GetComponent<GameCenterMgr>(), "leaderBoardId");
        Assert.Contains("leaderboard " + board, game.Run("tap OnClickLeaderBoard"));
    }

    [Fact]
    public void AdsStartWithTheAppIdAndTheEmptyPartsDoNothing()
    {
        var game = new Game();
        string log = game.Start("0_startScene");
        string[] ads = { "ads: init " + VungleUse.vungleID, "ads: ad asked", "ads: resume" };
        // Ads start with VungleUse.vungleID, then ask for an ad, then resume, in that order.
        Assert.True(ads.All(log.Contains) && log.IndexOf(ads[0]) < log.IndexOf(ads[1]) && log.IndexOf(ads[1]) < log.IndexOf(ads[2]));
        // The empty components are present and log no error over a second of play, and Escape
        // quits.
        Assert.True(Has<ADBanner>() && Has<iCloudGetData>() && Has<NewBehaviourScript>());
        Assert.DoesNotContain("error", log + game.Run("wait 1"));
        Assert.Contains("application quit", game.Run("key Escape"));
    }

    [Fact]
    public void CoinsCharactersAndAimSensitivitySurviveASceneChangeAndANewRun()
    {
        var game = new Game();
        EncryptedPlayerPrefs.SetInt("ButterCoin", 300);
        game.Start("0_startScene");
        game.Run("tap GameSetting");
        // Two slow taps take sensitivity from 0.5 to 0.3, and character 4 is then bought for 200,
        // leaving 100.
        game.Run("tap OnClickSlowBtn");
        game.Run("tap OnClickSlowBtn");
        game.Run("tap BackBtn");
        game.Run("tap OnClickPlay");
        for (int i = 0; i < 3; i++) game.Run("tap OnClickRight");
        game.Run("tap BuyCharacter");
        game.Run("tap OnClickOK");
        game.Run("tap OnClickNext");
        game.Run("wait 0.02");
        Assert.Equal("100", Text("Label(MyButter)"));
        // The butter setter turns a negative value into 0; the next run still shows 100, so this
        // write did not change the saved coins.
        ButterCoin.Instance().butter = -3;
        Assert.Equal(0, ButterCoin.Instance().butter);

        // A new Game given a copy of the saved values has aim_sensitivity at 1 until the start
        // scene reads the saved 0.3.
        game = new Game(new Dictionary<string, string>(PlayerPrefs.values));
        Assert.Equal(1f, MenuMgr.aim_sensitivity);
        game.Start("0_startScene");
        Assert.Equal(0.3f, MenuMgr.aim_sensitivity, 3);
        game.Run("tap GameSetting");
        Assert.Equal(0.3f, SpriteOfFill("Sprite(Sensi_bar)"), 3);
        game.Run("tap BackBtn");
        game.Run("tap OnClickPlay");
        // The bought character is still unlocked in the new run.
        for (int i = 0; i < 3; i++) game.Run("tap OnClickRight");
        Assert.True(On("NextBtn") && !On("LockImg"));
        Assert.Equal("100", Text("Label(MyButter)"));
    }
}
