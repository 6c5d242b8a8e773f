// The part every play scene shares, story stages and survival alike: the player SKY3 with its camera,
// hand and eight guns, the touch controls, the HUD, the in-game menu (__GameSettings), the coins, the
// magazine respawns, the minimap and the end panels. A stage builder calls StageCommon first, then
// adds its own part (its __Mission first of all); Part(name) finds any object built, hidden ones too.
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    // Touch buttons in screen pixels (1024x768, origin at the bottom left): the right half turns,
    // the left half moves.
    public static readonly Rect ShotButton = new Rect(860, 60, 140, 140);
    public static readonly Rect ReloadButton = new Rect(880, 240, 100, 100);
    public static readonly Rect JumpButton = new Rect(740, 60, 100, 100);
    const float ArmFireLength = 0.18f, ArmReloadLength = 1f;
    // SkyState turns weapon i on when EquipMgr.equipNumber is i + 1.
    public static readonly string[] Guns = { "bGun1", "bGun2", "bGun3", "bGun4", "mbGun1", "mbGun2", "mbGun3", "mbGun4" };

    // Any object of the scene by name, hidden or not; null when there is none.
    public static GameObject Part(string name) => Engine.objects.FirstOrDefault(g => g && g.name == name);

    // Builds the shared part and returns the UI root, under which a stage puts its own screens.
    // `magazines`: the magazine respawns (__MagSpawn), which story stage 1 goes without.
    public static GameObject StageCommon(bool magazines = true)
    {
        // Started before any __Mission, which resets the run's coins through it.
        Add<ButterCoin>(Obj("CoinMgr"));

        GameObject bullet = Prefab("PlayerBullet", b => { b.AddComponent<Rigidbody>(); b.AddComponent<Collider>(); Add<PlayerBulletScript>(b); }, "playerBullet");
        GameObject particle = Prefab("ShotParticle", null);
        foreach (string drop in new[] { "lifeItem", "butter", "dropMag" })
            Prefab(drop, d => { d.AddComponent<Collider>(); Add<RemoveDropItem>(d); }, drop);

        GameObject ui = Obj("UI Root");
        Obj("UICamera", ui).AddComponent<Camera>();
        GameObject ctrl = Obj("Ctrl_Main", ui);
        GUITexture Button(string name, Rect rect)
        {
            var t = Obj(name, ctrl).AddComponent<GUITexture>();
            t.pixelInset = rect;
            t.texture = Picture(name);
            return t;
        }
        GUITexture shot = Button("ShotBtn", ShotButton), reload = Button("ReloadBtn", ReloadButton), jump = Button("JumpBtn", JumpButton);

        GameObject hud = Obj("HUD", ui);
        Label("Label(Count)", hud);
        Label("Label(CurrentBullet)", hud);
        Label("Label(MaxBullet)", hud);
        UILabel coins = Label("Label(Butter)", hud);
        UISprite hp = Sprite("Sprite(HP_bar)", hud, "hp_bar");
        UISprite blood = Sprite("BloodView", hud, "blood_view");
        blood.alpha = 0;
        Sprite("OnClickPause", hud, "pause_btn");
        Sprite("OnClickPopup", hud, "mission_btn");

        GameObject sky = Obj("SKY3", y: 1, tag: "Player");
        Audio(sky);
        Anim(sky, "walk");
        sky.AddComponent<MeshRenderer>();
        sky.AddComponent<NavMeshAgent>();
        sky.AddComponent<CharacterController>();
        GameObject cam = Obj("SkyCamera", sky, y: 0.6f, tag: "MainCamera");
        cam.AddComponent<Camera>();
        Audio(cam);
        Add<CameraRotate>(cam);
        GameObject hand = Obj("handPivot", cam, 0.3f, -0.3f, 0.5f);
        Obj("ParticlePoint", hand, z: 0.8f);
        GameObject[] guns = Guns.Select(name =>
        {
            GameObject gun = Obj(name, sky);
            Audio(gun);
            GameObject arm = Obj("arm", gun);
            Animation a = Anim(arm);
            a.AddClip("arm_fire", ArmFireLength);
            a.AddClip("arm_reload", ArmReloadLength);
            Add<GunScript>(gun, ("_shotBtn", shot), ("_reloadBtn", reload), ("_playerBullet", bullet), ("_launcherPoint", Obj("LauncherPoint", gun, z: 1)),
                ("skyObj", sky), ("_shootParticle", particle), ("_arm", arm), ("_shotSound", Clip("shot")), ("_reloadSound", Clip("reload")), ("_outOfAmmo", Clip("out_of_ammo")));
            return gun;
        }).ToArray();

        GameObject over = Obj("GameOverPanel", ui, y: -800);
        Label("Label", over, "Game Over");
        Sprite("OnClickRestart", over, "restart_btn");
        Sprite("OnClickMain", over, "main_btn");
        GameObject end = Obj("SurvivalEndPopup", ui, y: -800);
        Label("Label", end, "Survival End");

        Add<SkyState>(sky, ("_uiHPsprite", hp), ("_bloodView", blood), ("collectButterLabel", coins), ("_gameOverPanel", over), ("_survivalEndPopup", end),
            ("_weaponObject", guns), ("_bgSound", Enumerable.Range(1, 5).Select(i => Clip($"stage{i}_music")).ToArray()), ("_survivSound", Clip("survival_music")),
            ("_warningSound", Clip("warning")), ("_butterCollectSound", Clip("butter")), ("_missionItemSound", Clip("mission_item")), ("_itemCollectSound", Clip("item")),
            ("_potionCollectSound", Clip("potion")), ("_magCollectSound", Clip("magazine")), ("_hitSound", Clip("hit")), ("_deadSound", Clip("dead")));
        // NormalGunStat, the magazine-only gun, is no scene's own: `add NormalGun` puts one in the player's
        // hand, wired to this scene's buttons.
        prefabs.Remove("NormalGun");
        Prefab("NormalGun", g =>
        {
            Audio(g);
            GameObject arm = Obj("arm", g);
            Anim(arm).AddClip("arm_fire", ArmFireLength);
            Add<NormalGunStat>(g, ("_shotBtn", shot), ("_reloadBtn", reload), ("_playerBullet", bullet), ("_launcherPoint", Obj("LauncherPoint", g, z: 1)),
                ("skyObj", sky), ("_shootParticle", particle), ("_arm", arm), ("_shotSound", Clip("shot")), ("_reloadSound", Clip("reload")), ("_outOfAmmo", Clip("out_of_ammo")));
        });
        Add<playerMoves>(sky, ("jumpBtn", jump));
        Add<MaterialSet>(sky, ("_texture", Enumerable.Range(1, 10).Select(i => Picture($"character{i}")).ToArray()));
        Add<miniMap>(Obj("MiniMapCamera", y: 40)).gameObject.AddComponent<Camera>();

        // The in-game menu: GameMenuMgr's panels start shown and its Start hides them (it finds the
        // sensitivity bar by name first); the confirmations and the mission popup start hidden.
        GameObject black = Obj("BlackBG", ui);
        GameObject menu = Obj("MenuPanel", ui);
        foreach (string b in new[] { "OnClickResume", "OnClickSettings", "OnClickRestart", "OnClickMain", "OnClickSelectScene" }) Sprite(b, menu, b);
        GameObject setting = Obj("SettingPanel", ui);
        Obj("OnOffBgSound", Sprite("BGSound", setting, "soundon_pad").gameObject);
        Obj("OnOffEffectSound", Sprite("EffectSound", setting, "soundon_pad").gameObject);
        Sprite("Sprite(Sensi_bar)", setting, "sensi_bar");
        foreach (string b in new[] { "OnClickSlowBtn", "OnClickFastBtn", "OnClickDone" }) Sprite(b, setting, b);
        GameObject green = Obj("GreenAlert", ui), red = Obj("RedAlert", ui);
        GameObject mainAsk = Obj("MainCaution", ui, active: false), restartAsk = Obj("RestartCaution", ui, active: false);
        foreach (GameObject ask in new[] { mainAsk, restartAsk })
        {
            Label("Label", ask, "Are you sure?");
            Sprite(ask == mainAsk ? "OnClickMainYes" : "OnClickRestartYes", ask, "yes_btn");
            Sprite("OnClickNo", ask, "no_btn");
        }
        GameObject popup = Obj("MissionPopup", ui, active: false);
        Label("Label", popup);
        Add<GameMenuMgr>(Obj("__GameSettings"), ("_blackBG", black), ("_menuPanel", menu), ("_settingPanel", setting), ("_greenAlertPanel", green),
            ("_redAlertPanel", red), ("_greenAlertLabel", Label("Label", green)), ("_redAlertLabel", Label("Label", red)), ("_mainBtnCautionPopup", mainAsk),
            ("_restartBtnCautionPopup", restartAsk), ("_missionPopup", popup), ("audio_bg2", Clip("stage_music2")));

        if (magazines)
        {
            GameObject points = Obj("SpawnPoints_Mag");
            for (int i = 0; i < 4; i++) Obj($"MagPoint{i + 1}", points, 10 * (i % 2 == 0 ? 1 : -1), 0, 10 * (i < 2 ? 1 : -1));
            Add<MagRespawnMgr>(Obj("__MagSpawn"), ("_dropMag", Build.prefabs["dropMag"]));
        }
        return ui;
    }
}
