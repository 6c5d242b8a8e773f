// The five story stages, as LoadingScript loads them for stages 1 to 5: the shared part
// (StageCommon), the story mission with its HUD, clear panel and portal (Story), then each stage's
// own pickups and mission pieces. Mission reads the stage from LevelSelectMgr.selectStage, which
// the stage select sets. Enemies, spawners and boss rooms are added by their own builders.
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    [Scene("2_stage0_tuto")]
    static void Tutorial()
    {
        GameObject ui = Story(1, "Collect 3 magazines and shoot 5 targets, then find the blue portal", new Vector3(0, 1, 30));
        Pickups("Mag", "mag", 3, 8);
        for (int i = 0; i < 5; i++) { GameObject t = Obj($"Target{i + 1}", null, 4 * i - 8, 1, 20); t.AddComponent<Collider>(); Add<TargetCollision>(t); }
        GameObject tuto = Obj("Tutorial", ui);
        Add<TutorialMgr>(tuto, ("_tutoImage", Enumerable.Range(1, 3).Select(i => Sprite($"TutoImage{i}", tuto)).ToArray()),
            ("_passButton", Label("Label(Skip)", tuto, "Skip")));
        StageEnemies(1);
    }

    [Scene("2_stage1_forest")]
    static void Forest()
    {
        Story(2, "Find 5 pieces of evidence and defeat 15 mobs", new Vector3(0, 1, 60));
        Pickups("Evidence", "pic", 5, 12);
        StageEnemies(2);
        BossRoom(2);
    }

    [Scene("2_stage2_hollywood")]
    static void Hollywood()
    {
        Story(3, "Find 5 maps and defeat 16 celebs", new Vector3(0, 1, 60));
        Pickups("Map", "map", 5, 12);
        StageEnemies(3);
        BossRoom(3);
    }

    [Scene("2_stage3_zombie")]
    static void Zombie()
    {
        GameObject ui = Story(4, "Find 5 keys and defeat 30 zombies before time runs out", new Vector3(0, 1, 60));
        Pickups("Key", "key", 5, 12);
        // The document stops the boss room's deadline (Trigger_wave, built by BossRoom) and clears the stage.
        GameObject doc = Obj("Document", null, 0, 1, 90);
        doc.AddComponent<Collider>().isTrigger = true;
        Audio(doc);
        GameObject view = Sprite("DocView", ui, "document").gameObject;
        view.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        Add<docItemScript>(doc, ("_docItem", view), ("_clearSound", Clip("clear")));
        StageEnemies(4);
        BossRoom(4);
    }

    [Scene("2_stage4_squid")]
    static void Squid()
    {
        Story(5, "Defeat 60 squids before time runs out and take back the majestic butter", new Vector3(0, 1, 60));
        GameObject item = Prefab("majesticButter", b => { b.AddComponent<Collider>(); Add<DropItemScript>(b); }, "majesticButter");
        for (int i = 0; i < 6; i++) Obj($"respawnButterPos{i + 1}", null, 15 * (i % 3) - 15, 1, i < 3 ? 40 : -40);
        Add<Mission_majesticBt>(Obj("MajesticButterMgr"), ("_majesticButter", item));
        StageEnemies(5);
    }

    // The story part of stage 1 to 5: the shared part, __Mission with its HUD labels, the mission
    // messages, the clear panel with its stars, the clear portal at `portal` and the portal view,
    // the mission popup's text (and Popup on stages 2 to 5), and a potion and two butters to pick up.
    static GameObject Story(int stage, string mission, Vector3 portal)
    {
        GameObject ui = StageCommon(magazines: stage > 1);
        GameObject hud = Part("HUD");
        UILabel L(string name, GameObject parent = null) => Label(name, parent ?? hud);
        GameObject item = Obj("MissionLabel", ui), kill = Obj("MissionKillLabel", ui), done = Obj("SubMissionCpl", ui);
        GameObject clear = Obj("GameClearPanel", ui, y: 800);
        Sprite("Sprite(GameClear)", clear, "game_clear");
        GameObject[] stars = Enumerable.Range(1, 3).Select(i => Sprite($"Star{i}", clear, "star").gameObject).ToArray();
        foreach (GameObject s in stars) s.transform.localPosition = new Vector3(0, 300, -300);
        Sprite("OnClickNextChapter", clear, "next_btn");
        Sprite("OnClickMainYes", clear, "main_btn");
        Add<GameClearScript>(clear, ("_stars", stars));
        GameObject exit = Obj("ClearPortal", null, portal.x, portal.y, portal.z);
        exit.AddComponent<Collider>().isTrigger = true;
        Audio(exit);
        Add<MissionClearPortal>(exit, ("_clearSound", Clip("clear")), ("_shookSound", Clip("shook")), ("_gradeSound", Clip("grade")));
        Add<Mission>(Obj("__Mission"), ("currentQuestItemLabel", L("Label(QuestItem)")), ("maxQuestItemLabel", L("Label(QuestItemMax)")),
            ("currentKillLabel", L("Label(Kill)")), ("maxKillLabel", L("Label(KillMax)")), ("butterCollectNum", L("Label(ButterCollect)")),
            ("_missionLabel", item), ("missionObjectNameLabel", L("Label(Name)", item)), ("currentMissionLabel", L("Label(Current)", item)), ("maxMissionLabel", L("Label(Max)", item)),
            ("_missionKillLabel", kill), ("missionKillObjectNameLabel", L("Label(Name)", kill)), ("currentMissionKillLabel", L("Label(Current)", kill)), ("maxMissionKillLabel", L("Label(Max)", kill)),
            ("_subMissionCpl", done), ("subMissionCplLabel", L("Label", done)), ("_gameClearPanel", clear), ("_star", stars), ("_clearPortal", exit),
            ("_portalView", Sprite("PortalView", hud, "portal_view", active: false)), ("_subMissionCplSound", Clip("mission_complete")), ("_shookSound", Clip("shook")),
            ("_gradeSound", Clip("grade")), ("_flareParticle", Prefab("FlareParticle", null)), ("_startParticle", Prefab("StarParticle", null)));
        Part("MissionPopup").GetComponentsInChildren<UILabel>(true)[0].text = mission;
        if (stage > 1) Add<Popup>(Obj("Popup"), ("_missionPopup", Part("MissionPopup")));
        Pickups("Potion", "lifeItem", 1, -10);
        Pickups("Butter", "butter", 2, -14);
        return ui;
    }

    // `count` pickups named name1.., tagged `tag`, in a row at distance z; they vanish when the player
    // touches them.
    static void Pickups(string name, string tag, int count, float z)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject p = Obj($"{name}{i + 1}", null, 3 * i - 6, 1, z, tag: tag);
            p.AddComponent<Collider>();
            Add<DropItemScript>(p);
        }
    }
}
