// The menu scenes between the start menu and a story stage: character select, equipment, gun shop,
// stage select, cutscene and story loading, with the objects their managers find by name.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    // The shop's shown prices: the same as the GunClass prices ItemShopMgr charges.
    static readonly int[] GunPrices = { 50, 90, 150, 180, 400, 470, 600, 800 };
    // What the equipment screen pays back for a sold gun: half its price.
    static readonly int[] GunSellingPrices = { 25, 45, 75, 90, 200, 235, 300, 400 };
    // The owned-gun pads both gun screens find by name, in gun order.
    static readonly string[] GunPads = { "nPanel", "gPanel", "GtPanel", "uPanel", "G_nPanel", "G_gPanel", "G_GtPanel", "G_uPanel" };
    // The equipment screen's view buttons, one on each gun's pad, in gun order.
    static readonly string[] GunViews = { "NormalGunView", "GoodGunView", "GreatGunView", "UltraGunView", "GoldNormalGunView", "GoldGoodGunView", "GoldGreatGunView", "GoldUltraGunView" };
    /// <summary>
    /// Horizontal room each stage panel gets in the stage select grid, handed to UIGrid as
    /// cellWidth, so Stage1 to Stage5 sit 260 apart.
    /// </summary>
    const float StageCellWidth = 260;

    // The saved coin balance; made before the managers so it is loaded before they read it.
    static void MenuCoins() => Add<ButterCoin>(Obj("CoinMgr"));

    // Menu music kept across loads; the first copy plays, later copies switch themselves off.
    static void MenuMusic()
    {
        GameObject music = Obj("MainSound");
        Audio(music);
        Add<MainSound>(music, ("_mainBGsound", Clip("menu_bgm")));
    }

    // The coin pack panel: its store is chosen when it first opens, and OnePack … EightPack reach it.
    static GameObject MenuPurchasePanel(GameObject parent)
    {
        GameObject panel = Obj("PurchasePanel", parent, active: false);
        foreach (string pack in new[] { "OnePack", "ThreePack", "SixPack", "ThirtyPack", "EightPack" }) Obj(pack, panel);
        // PurchaseMgr goes on the panel itself; every scene that calls this builds its own panel
        // under its own UI root.
        Add<PurchaseMgr>(panel);
        return panel;
    }

    /// <summary>
    /// A message panel that starts hidden, with its text on a child always named Label; managers
    /// receive it and have to show it themselves.
    /// </summary>
    static GameObject Panel(string name, GameObject parent, string text)
    {
        GameObject panel = Obj(name, parent, active: false);
        Label("Label", panel, text);
        return panel;
    }

    // A confirmation popup with its OK and close buttons, hidden while it is.
    static GameObject ConfirmPopup(string name, GameObject parent, string text)
    {
        // Built on Panel, so the popup starts hidden and keeps its text on the Label child, with
        // the two buttons beside it.
        GameObject popup = Panel(name, parent, text);
        Obj("BlankPopupOK", popup);
        Obj("BlankPopupClose", popup);
        return popup;
    }

    [Scene("1_characterSelectScene")]
    static void CharacterSelect()
    {
        MenuCoins();
        MenuMusic();
        GameObject ui = Obj("UI Root");
        var characters = new GameObject[10];
        var shades = new UISprite[10];
        for (int i = 0; i < 10; i++)
        {
            // Only Character0 starts shown, so the screen opens on the first character; the
            // manager gets all ten through characterArr.
            characters[i] = Obj("Character" + i, ui, active: i == 0);
            // The sprite name follows the index (character0 … character9), so hiddenCharSprite[i]
            // always belongs to characterArr[i].
            shades[i] = Sprite("Sprite(Character)", characters[i], "character" + i);
        }
        // The buy button starts hidden, and the openPrice label is its child, so the price is
        // hidden along with it.
        GameObject buy = Obj("BuyBtn", ui, active: false);
        Obj("BuyCharacter", buy);
        GameObject popup = Obj("Popup", ui, active: false);
        GameObject next = Obj("NextBtn", ui);
        Obj("OnClickNext", next);
        GameObject mgr = Obj("CharacterSelectMgr");
        Audio(mgr);
        // The purchase panel, message panel and labels are built inside the argument list, left to
        // right, so all of them exist before the manager is added.
        Add<CharacterSelectMgr>(mgr, ("_nextBtn", next), ("_buyBtn", buy), ("_Popup", popup),
            ("_purchasePanel", MenuPurchasePanel(ui)), ("_notEnoughPanel", Panel("NotEnoughPanel", ui, "Not enough butter")),
            ("characterArr", characters), ("_lockImg", Obj("LockImg", ui, active: false)), ("hiddenCharSprite", shades),
            ("myButter", Label("Label(MyButter)", ui)), ("openPrice", Label("Label(OpenPrice)", buy)),
            ("charaNameLabel", Label("Label(CharaName)", ui)), ("priceText", Label("Label(Price)", popup)),
            ("_characterBuySound", Clip("character_buy")), ("_noButterSound", Clip("no_butter")));
        // BackBtn and SkinBtn go into no manager field; they exist only as named objects under the
        // UI root.
        Obj("BackBtn", ui);
        Obj("SkinBtn", ui);
    }

    [Scene("1_equipScene")]
    static void Equip()
    {
        MenuCoins();
        MenuMusic();
        GameObject ui = Obj("UI Root");
        var owned = new GameObject[8];
        var views = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            owned[i] = Obj("Item" + i, ui);
            // Each pad's name comes from GunPads[i] and its view button from GunViews[i]: Item3
            // carries Sprite(uPanel) and UltraGunView, and every pad uses the itempanel1_pad
            // sprite.
            Sprite($"Sprite({GunPads[i]})", owned[i], "itempanel1_pad");
            Obj(GunViews[i], owned[i]);
        }
        var models = new GameObject[10];
        // Ten character models, as many as the character select builds, handed to the manager as
        // _myCharacter.
        for (int i = 0; i < 10; i++) models[i] = Obj("Model" + i, ui);
        GameObject black = Obj("BlackBG", ui);
        for (int i = 0; i < 8; i++)
        {
            // Gun panel i belongs to gun i and hangs under BlackBG, as do the gun name and price
            // labels below, so switching BlackBG off hides them all together.
            views[i] = Obj("GunPanel" + i, black);
            Obj("OnClickSell", views[i]);
            Obj("EquipItemButton", views[i]);
        }
        GameObject mode = Obj("ModePanel", ui);
        foreach (string b in new[] { "OnClickStoryMode", "OnClickServivalMode", "OnClickMultiMode" }) Obj(b, mode);
        GameObject mgr = Obj("EquipMgr");
        Audio(mgr);
        // _sellingPrice is indexed like GunPads and _gunPanel: selling the gun at index 4
        // (G_nPanel, GunPanel4) pays back 200.
        Add<EquipMgr>(mgr, ("_blackBG", black), ("_purchasePanel", MenuPurchasePanel(ui)),
            ("myButter", Label("Label(MyButter)", ui)), ("_equipItemMsg", Panel("EquipItemMsg", ui, "Equip a gun first")),
            ("_notSellMsg", Panel("NotSellMsg", ui, "The first gun cannot be sold")), ("_modePanel", mode),
            ("_gunPanel", views), ("_myItemList", owned), ("_myCharacter", models), ("_sellingPrice", GunSellingPrices),
            ("_errorSound", Clip("error")), ("_sellSound", Clip("sell")), ("_equipSound", Clip("equip")),
            ("_blankPopup", ConfirmPopup("SellPopup", ui, "Sell this gun?")),
            ("gunNameLabel", Label("Label(GunName)", black)), ("gunPriceLabel", Label("Label(GunPrice)", black)));
    }

    [Scene("1_itemShopScene")]
    static void ItemShop()
    {
        // No MainSound here: the camera's own source plays shop_music as soon as it wakes, and the
        // coins are still made before ItemShopMgr.
        Audio(Obj("Camera", tag: "MainCamera"), "shop_music").playOnAwake = true;
        MenuCoins();
        GameObject ui = Obj("UI Root");
        var guns = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            guns[i] = Obj("Gun" + i, ui, active: i == 0);
            Sprite($"Sprite({GunPads[i]})", ui, "itempanel1_pad");
        }
        GameObject mgr = Obj("ItemShopMgr");
        Audio(mgr);
        // price is indexed like _gunState, so Gun7 is charged 800 and Gun0 50; the black
        // background and both message panels start hidden.
        Add<ItemShopMgr>(mgr, ("myButter", Label("Label(MyButter)", ui)), ("gunNameLabel", Label("Label(GunName)", ui)),
            ("gunPrice", Label("Label(GunPrice)", ui)), ("price", GunPrices),
            ("_notEnoughPanel", Panel("NotEnoughPanel", ui, "Not enough butter")), ("_purchasePanel", MenuPurchasePanel(ui)),
            ("_blackBG", Obj("BlackBG", ui, active: false)), ("_alreadyPurchase", Panel("AlreadyPurchase", ui, "You already have this gun")),
            ("_gunState", guns), ("_errorSound", Clip("error")), ("_buySound", Clip("buy")), ("_noButterSound", Clip("no_butter")),
            ("_blankPopup", ConfirmPopup("BuyPopup", ui, "Buy this gun?")));
    }

    [Scene("1_stageSelectScene")]
    static void StageSelect()
    {
        // The camera gets a source with no clip; stage_select_music goes to LevelSelectMgr as
        // _bgSound instead.
        Audio(Obj("Camera", tag: "MainCamera"));
        MenuCoins();
        GameObject ui = Obj("UI Root");
        GameObject grid = Obj("UIGrid", ui);
        Add<UIGrid>(grid, ("cellWidth", StageCellWidth));
        Add<Reposition>(grid);
        var panels = new GameObject[5];
        var texts = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Names count from 1 while the arrays count from 0: panels[2] is Stage3 and texts[2]
            // is Description3 reading Stage 3; only Stage1 starts shown, and only the panels sit
            // in the grid.
            panels[i] = Obj("Stage" + (i + 1), grid, active: i == 0);
            texts[i] = Obj("Description" + (i + 1), ui);
            Label("Label", texts[i], $"Stage {i + 1}");
        }
        Add<StaminaScript>(Obj("Stamina", ui), ("_uiSprite", Sprite("Sprite(Stamina)", ui, "stamina_bar")));
        Add<LevelSelectMgr>(Obj("LevelSelectMgr"), ("_stagePanel", panels), ("_stageDescription", texts),
            ("_bgSound", Clip("stage_select_music")), ("myButter", Label("Label(MyButter)", ui)));
    }

    [Scene("VideoScene")]
    static void Video()
    {
        var planes = new GameObject[10];
        // Ten planes at the scene root, outside the UI, handed to VideoMgr in order.
        for (int i = 0; i < 10; i++) planes[i] = Obj("AnimationPlane" + i);
        GameObject skip = Obj("SkipBtn", Obj("UI Root"));
        Obj("SkipAnimation", skip);
        Add<VideoMgr>(Obj("VideoMgr"), ("_animationPlane", planes), ("_skipBtn", skip));
    }

    [Scene("2_loadingScene")]
    static void StoryLoading()
    {
        Sprite("Sprite(Loading)", Obj("UI Root"), "loading");
        // The loading screen has just its sprite and LoadingScript; no coins or music are built
        // here.
        Add<LoadingScript>(Obj("LoadingMgr"));
    }
}
