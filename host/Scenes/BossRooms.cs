// The boss rooms of story stages 2-4, the small effect parts, the Resources folder (RSC, Sound) and
// the practice player. Each stage builder ends with a call to BossRoom(stage).
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    // The boss room lies away from the stage, along +z: the fire wall (the deadline) starts behind
    // the player's start and comes forward; the waves come from the far end towards it.
    static readonly Vector3 bossRoomAt = new Vector3(0, 0, 200);
    const float cutsceneLength = 4;     // the boss intro clip, in seconds
    const int roomWaveSize = 3;         // walkers in one wave

    // The walker of each boss-room stage (by story stage number), a prefab usable with `add`.
    static readonly string[] roomWalkers = { null, null, "bossRoomEnemy", "FanBossRoomEnemy", "ZombieBossRoomEnemy" };

    // The hook the stage builders call: stages 2-4 (2_stage1_forest, 2_stage2_hollywood,
    // 2_stage3_zombie) get a boss room, other stages nothing. It goes after the stage's enemies, so
    // that the way back finds their boss.
    public static void BossRoom(int stage)
    {
        if (stage < 2 || stage > 4) return;
        // The portal in the stage: the boss cutscene (cameras, HUD and minimap off), then the room.
        GameObject ani = Obj("BossAni", active: false);
        ani.AddComponent<Camera>();
        Anim(ani).AddClip("boss_intro", cutsceneLength);
        Label("Label(Cutscene)", ani, "The boss wakes in its den...");
        GameObject skip = Sprite("SkipBtn", ani, "skip_btn").gameObject;
        Label("Label", skip, "Skip");
        Obj("SkipAnimation", skip);
        GameObject portal = Obj("PortalBossRoom", x: 25, y: 1, z: 25);
        portal.AddComponent<SphereCollider>().isTrigger = true;
        portal.AddComponent<MeshRenderer>();
        Add<TextureChange>(portal, ("_texture", Picture("portal_swirl")));
        Add<PortalMgr>(portal, ("_bossAniObj", ani), ("_skyObjCamera", Part("SkyCamera")), ("_UICamera", Part("UICamera")),
            ("_hudObj", Part("HUD")), ("_miniMapCamera", Part("MiniMapCamera")), ("_skipBtn", skip));

        // The room: floor, start, wave trigger, spawn point, fire wall, message, the two fire doors.
        GameObject room = Obj("BossRoom", x: bossRoomAt.x, y: bossRoomAt.y, z: bossRoomAt.z);
        GameObject floor = Obj("BossRoomFloor", room, z: 15);
        floor.transform.localScale = new Vector3(20, 1, 40);
        floor.AddComponent<SimplePlane>();
        Obj("BossRoomStartPosition", room, y: 1);
        Obj("BossEnemys", room, z: 30).AddComponent<SpawnGizmos>();
        GameObject deadLine = Obj("DeadLine", room, z: -5, tag: "deadLine");
        deadLine.AddComponent<BoxCollider>();
        deadLine.AddComponent<MeshRenderer>();
        Add<TextureChange>(deadLine, ("_texture", Picture("fire_wall")));
        GameObject popup = Obj("MessagePopup", Part("UI Root"), y: 800);
        Sprite("Sprite(MessageBg)", popup, "message_bg");
        Label("Label(Message)", popup, "The walkers come in waves and the fire wall follows: find the way back!");
        GameObject trigger = Obj("Trigger_wave", room, z: 2);
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        Add<TriggerWave>(trigger, ("_deadLine", deadLine), ("_messagePopup", popup), ("_enemyGroup", RoomWave(stage)),
            ("_fireMove_l", RoomFireDoor("FireMove_L", room, -2)), ("_fireMove_r", RoomFireDoor("FireMove_R", room, 2)),
            ("_bossRoomSound", Clip("boss_room_music")));

        // The way back to the stage, where the boss wakes and its music starts once.
        Obj("ComebackPos", Obj("ComebackPos_Parent", x: 30, z: 30), y: 1, z: 2);
        GameObject music = Obj("BossSoundTrigger", x: 30, z: 35, active: false);
        music.AddComponent<BoxCollider>().isTrigger = true;
        Add<BossTrigger>(music, ("_bossSound", Clip("boss_music")));
        GameObject way = Obj("PortalComeback", room, y: 1, z: 40);
        way.AddComponent<SphereCollider>().isTrigger = true;
        Add<PortalComeback>(way, ("_bossSoundTrigger", music), ("bossMob", RoomBoss()));
    }

    // A fire door of the room: it slides apart when the waves start, and its effect can be fired.
    static GameObject RoomFireDoor(string name, GameObject room, float x)
    {
        GameObject door = Obj(name, room, x, 0, 10);
        door.AddComponent<MeshRenderer>();
        Add<TextureChange>(door, ("_texture", Picture("fire")));
        Add<ParticleEffect>(door, ("_particle", RoomEffect("FireEffect")));
        return door;
    }

    // The stage's boss, put in the stage by the enemies' part before this hook, woken (if asleep) by
    // the way back; a stage without one gets a sleeping stand-in, so that the way back works.
    static GameObject RoomBoss() =>
        Engine.objects.FirstOrDefault(g => g.GetComponent<KingEnemy>() || g.GetComponent<PsyEnemy>() || g.GetComponent<KingSquidEnemy>()) ?? Obj("BossMob", active: false);

    // One wave: walkers under a root that lets them go in its first frame.
    static GameObject RoomWave(int stage) => Prefab("BossWave" + stage, go =>
    {
        var list = Enumerable.Range(0, roomWaveSize).Select(i => RoomWalker(roomWalkers[stage], Obj(roomWalkers[stage], go, x: (i - 1) * 2))).ToArray();
        Add<RemovePrefabRoot>(go, ("children", list));
    });

    // A boss-room walker facing the fire wall (world -z): bossRoomEnemy walks to its left, the others forward.
    static GameObject RoomWalker(string kind, GameObject go)
    {
        go.tag = "enemy";
        Anim(go, "idle", "walk", "attack", "dead");
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<MeshRenderer>();
        go.transform.localRotation = Quaternion.Euler(0, kind == "bossRoomEnemy" ? -90 : 180, 0);
        if (kind == "bossRoomEnemy") go.AddComponent<bossRoomEnemy>();
        else if (kind == "FanBossRoomEnemy") go.AddComponent<FanBossRoomEnemy>();
        else go.AddComponent<ZombieBossRoomEnemy>();
        return go;
    }

    // An effect prefab, also in the Resources folder "Effects" for RSC.
    static GameObject RoomEffect(string name) => Prefab(name, go =>
    {
        go.AddComponent<ParticleSystem>();
        Resources.assets["Effects/" + name] = go;
    });

    // Prefabs that every scene can use: the walkers, the effects folder, the Sound prefab and the
    // practice player.
    static void CommonPrefabs()
    {
        foreach (string w in roomWalkers.Where(w => w != null)) Prefab(w, go => RoomWalker(w, go));
        RoomEffect("FireEffect");
        RoomEffect("Smoke");
        RoomEffect("Spark");
        Resources.assets["Sound"] = Prefab("Sound", go => { Audio(go); Add<Sound>(go, ("_audioClip", Clip("effect"))); });
        // The practice player, as the enemies' part makes it: the copy holds an object named
        // `Player`, which normalEnemy and EnemyScript find.
        Prefab("Player", go =>
        {
            GameObject player = Obj("Player", go, tag: "Player");
            player.AddComponent<CapsuleCollider>();
            Add<playerScript>(player, ("_uiHPsprite", Sprite("Sprite(HP)", player, "hp_bar")));
        });
    }
}
