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
    static int WaveHp(int wave) => 20 + 10 * wave;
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
        Obj("PlayBtn", ui);
        Obj("BackBtn", ui);
        Add<SurvivalReadyMgr>(Obj("SurvivalReadyMgr"), ("_achievementPanel", panels), ("_bgSound", Clip("survival_ready_music")));
    }

    // The survival parts of 2_survivalMode: count-in, waves, achievements, end popup.
    static void SurvivalParts(GameObject ui, GameObject mission, SkyState sky)
    {
        GameObject count = Obj("CountPanel", ui);
        Sprite("Sprite(count3)", count, "survivalcount3_pad");
        Add<SurvivalMission>(mission, ("_countPanel", count));

        Label("Label(Wave)", ui);
        GameObject hud = Obj("SurvivalHUD", ui);
        GameObject achievement = Obj("AchievementPanel", ui);
        GameObject end = Obj("SurvivalEndPopup", ui, 0, -800);
        Obj("RestartBtn", end);
        Obj("BragBtn", end);
        Obj("MainBtn", end);
        var enemies = new GameObject[survivalWaves];
        for (int i = 0; i < survivalWaves; i++) enemies[i] = SurvivalEnemy(i + 1);
        Add<reSpawnEnemyMgr>(Obj("__RespawnEnemy"), ("_enemy", enemies), ("_achievement", achievement),
            ("waveNumLabel", Label("Label(WaveNum)", hud)), ("currentKillLabel", Label("Label(CurrentKill)", hud)),
            ("maxKillLabel", Label("Label(MaxKill)", hud)), ("totalKillLabel", Label("Label(TotalKill)", hud)),
            ("enemyKillNumLabel", Label("Label(EnemyKillNum)", end)),
            ("achievKillLabel", Label("Label(AchievKill)", achievement)), ("achievBonusLabel", Label("Label(AchievBonus)", achievement)),
            ("killAchievNumber", killThresholds), ("bonusButter", killBonuses));
        Set(sky, "_survivalEndPopup", end);
        Set(sky, "_survivSound", Clip("survival_music"));
    }

    static GameObject SurvivalEnemy(int wave) => Prefab("SurvivalEnemy" + wave, go =>
    {
        Anim(go, "idle", "walk", "attack", "dead");
        Audio(go);
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<CapsuleCollider>();
        Add<SurvivalEnemy>(go, ("enemyHp", WaveHp(wave)), ("enemyDamage", WaveDamage(wave)),
            ("_attackSound", Clip("mob_attack")), ("_hurtSound", Clip("mob_hurt")), ("_dieSound", Clip("mob_die")),
            ("_dropItem", new[] { Prefab("butter", null, tag: "butter"), Prefab("lifeItem", null, tag: "lifeItem") }));
    }, tag: "enemy");
}
