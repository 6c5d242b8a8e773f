// Survival: the ready scene (best kills, won achievement panels) and the survival stage (the shared
// player, gun and HUD, a 3-2-1-GO count-in, waves of enemies that chase the player, kill
// achievements that pay coins once, the end popup with restart and brag).
using UnityEngine;
using static Build;

public static partial class Scenes
{
    // Total kills that win each achievement, and the coins each pays (once ever).
    static readonly int[] killThresholds = { 5, 20, 50, 100, 150, 200, 300, 500 };
    static readonly int[] killBonuses = { 10, 30, 60, 100, 150, 200, 300, 500 };
    // Wave n sends SurvivalEnemy{n}: HP and damage grow by wave, until SurvivalEnemy's own upgrade
    // (after 50, 70 and 100 s of play) sets them for every later spawn.
    const int survivalWaves = 8;
    static int WaveHp(int wave) => 10 * wave;
    static int WaveDamage(int wave) => 6 + 2 * wave;

    [Scene("1_survivalReadyScene")]
    static void SurvivalReady()
    {
        GameObject camera = Obj("Camera", tag: "MainCamera");
        Audio(camera);
        GameObject ui = Obj("UI Root");
        Label("Label(BestKillNum)", ui);
        var panels = new GameObject[killThresholds.Length];
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i] = Obj("AchievementPanel" + i, ui);
            Label("Label(Achievement)", panels[i], $"{killThresholds[i]} kills: +{killBonuses[i]}");
        }
        Sprite("OnClickGamePlay", ui, "play_btn");
        Sprite("OnClickBack", ui, "back_btn");
        Add<SurvivalReadyMgr>(Obj("SurvivalReadyMgr"), ("_achievementPanel", panels), ("_bgSound", Clip("survival_ready_music")));
    }

    [Scene("2_survivalMode")]
    static void SurvivalMode()
    {
        GameObject ui = StageCommon();
        // SkyState and GameMenuMgr also read __Mission's story Mission (cleared or not): it is there
        // but off, as its Start and timer are for the story stages.
        GameObject mission = Obj("__Mission");
        Add<Mission>(mission).enabled = false;
        GameObject count = Obj("CountPanel", ui);
        Sprite("Sprite(count3)", count, "survivalcount3_pad");
        Add<SurvivalMission>(mission, ("_countPanel", count));

        GameObject hud = Part("HUD");
        Label("Label(Wave)", hud);
        GameObject achievement = Obj("AchievementPanel", ui);
        GameObject end = Part("SurvivalEndPopup");
        foreach (string b in new[] { "OnClickSurvivRestart", "OnBragClicked", "OnClickMainYes" }) Sprite(b, end, b);
        // The pause menu's restart starts survival again (its story restart asks for story loading).
        Sprite("OnClickSurvivRestart", Part("MenuPanel"), "restart_btn");
        var enemies = new GameObject[survivalWaves];
        for (int i = 0; i < survivalWaves; i++) enemies[i] = SurvivalEnemy(i + 1);
        Add<reSpawnEnemyMgr>(Obj("__RespawnEnemy"), ("_enemy", enemies), ("_achievement", achievement),
            ("waveNumLabel", Label("Label(WaveNum)", hud)), ("currentKillLabel", Label("Label(CurrentKill)", hud)),
            ("maxKillLabel", Label("Label(MaxKill)", hud)), ("totalKillLabel", Label("Label(TotalKill)", hud)),
            ("enemyKillNumLabel", Label("Label(EnemyKillNum)", end)),
            ("achievKillLabel", Label("Label(AchievKill)", achievement)), ("achievBonusLabel", Label("Label(AchievBonus)", achievement)),
            ("killAchievNumber", killThresholds), ("bonusButter", killBonuses));
    }

    static GameObject SurvivalEnemy(int wave) => Prefab("SurvivalEnemy" + wave, go =>
    {
        Anim(go, "idle", "walk", "attack", "dead");
        Audio(go);
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<CapsuleCollider>();
        Add<SurvivalEnemy>(go, ("enemyHp", WaveHp(wave)), ("enemyDamage", WaveDamage(wave)),
            ("_attackSound", Clip("mob_attack")), ("_hurtSound", Clip("mob_hurt")), ("_dieSound", Clip("mob_die")),
            ("_dropItem", new[] { prefabs["butter"], prefabs["lifeItem"] }));
    }, tag: "enemy");
}
