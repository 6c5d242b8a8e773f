// The enemy prefabs (usable with `add` by their class name) and the enemies, bosses and spawners
// of the story stages. Each prefab holds the parts its script takes: the clips it plays, a sound
// source, a nav agent, a capsule collider, a renderer for the hit flash, its drops. The objects the
// scripts find by name (`Player`, `psy3`, `KingSquid`, `NPC1`) are children of the prefab's root,
// so a copy, named X(Clone), still holds them; a boss carries its helper wave and, for the psy
// boss, its damage sphere, so an added boss works on any stage with `SpawnPoints`.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    // Inspector numbers the scripts leave to the scene.
    const int MobHp = 40, MobDamage = 10, HelperHp = 30, HelperDamage = 8, PsyHp = 200, PsyDamage = 20;

    static readonly string[] mobClips = { "idle", "walk", "attack", "dead" };
    static readonly string[] squidClips = { "idle", "walk", "attack", "attack2", "dead" };

    static void EnemyPrefabs()
    {
        // The stage's own drops when it has them, else plain ones.
        GameObject life = Drop("lifeItem"), butter = Drop("butter"), mag = Drop("dropMag");
        var drops2 = new[] { butter, life };
        var drops3 = new[] { life, butter, mag };
        var drops4 = new[] { life, butter, butter, mag };

        Prefab("Player", go =>
        {
            GameObject player = Obj("Player", go, tag: "Player");
            player.AddComponent<CapsuleCollider>();
            Add<playerScript>(player, ("_uiHPsprite", Sprite("Sprite(HP)", player, "hp_bar")));
        });
        Prefab("normalEnemy", go => { Body(go, mobClips); Add<normalEnemy>(go, ("enemyDamage", MobDamage), ("_dropItem", drops3)); }, "enemy");
        Prefab("EnemyScript", go => { Body(go); Add<EnemyScript>(go, ("_dropItem", drops3)); }, "enemy");
        Prefab("patrolEnemy", go => { Body(go, mobClips); Ways(Mob<patrolEnemy>(go, "mob", drops4, ("enemyDamage", MobDamage))); }, "enemy");
        Prefab("ZombieEnemy", go => { Body(go, mobClips); Mob<ZombieEnemy>(go, "zombie", drops4, ("enemyHp", MobHp), ("enemyDamage", MobDamage)); }, "enemy");
        Prefab("squidEnemy", go =>
        {
            Animation a = Body(go, squidClips);
            Ways(Mob<squidEnemy>(go, "squid", drops4, ("squidAni", a), ("enemyDamage", MobDamage)));
        }, "enemy");
        Prefab("MakeSquidEnemy", go => { Body(go, squidClips); Mob<MakeSquidEnemy>(go, "squid", drops4, ("enemyHp", MobHp), ("enemyDamage", MobDamage)); }, "enemy");
        GameObject bossMobs = Prefab("BossMobs", go => { Body(go, mobClips); Mob<BossMobs>(go, "mob", drops4, ("enemyHp", HelperHp), ("enemyDamage", HelperDamage)); }, "enemy");
        GameObject squidMobs = Prefab("SquidBossMobs", go => { Body(go, squidClips); Mob<SquidBossMobs>(go, "squid", drops4, ("enemyHp", HelperHp), ("enemyDamage", HelperDamage)); }, "enemy");
        Prefab("KingEnemy", go =>
        {
            Body(go, mobClips);
            Ways(Mob<KingEnemy>(go, "king", drops2, ("bossTimeMobs", Wave(go, bossMobs))));
        }, "enemy");
        Prefab("KingSquidEnemy", go =>
        {
            Body(go);
            Anim(Obj("KingSquid", go), mobClips);
            Ways(Mob<KingSquidEnemy>(go, "king", drops2, ("bossTimeMobs", Wave(go, squidMobs))));
        }, "enemy");
        Prefab("PsyEnemy", go =>
        {
            Body(go);
            Anim(Obj("psy3", go), "dance", "dance1", "walk", "dead");
            GameObject sphere = Obj("PsySphere", go);
            sphere.AddComponent<SphereCollider>().isTrigger = true;
            GameObject caution = Obj("CautionPanel", sphere, active: false);
            Sprite("Sprite(Caution)", caution, "caution_bg");
            Label("Label(Caution)", caution, "CAUTION: psychic field");
            Add<PsySphereDmg>(sphere, ("_cautionPanel", caution));
            Ways(Mob<PsyEnemy>(go, "psy", drops2, ("bossTimeMobs", Wave(go, bossMobs)), ("enemyHp", PsyHp), ("enemyDamage", PsyDamage)));
        }, "enemy");
        Prefab("PatrolCivilian", go =>
        {
            Body(go);
            Anim(Obj("NPC1", go), "walk", "dead");
            Ways(Mob<PatrolCivilian>(go, "civilian", new GameObject[0]));
        });
    }

    static GameObject Drop(string name) => Prefab(name, go => { go.AddComponent<CapsuleCollider>(); Add<RemoveDropItem>(go); }, name);

    // The parts every enemy has; the clips go on the root when the script plays them there.
    static Animation Body(GameObject go, string[] clips = null)
    {
        Audio(go);
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<Renderer>();
        return clips != null ? Anim(go, clips) : null;
    }

    // The two points a copy patrols between unless its stage gives it others: kept out of the scene
    // with the prefab, at fixed places.
    static void Ways(Component c)
    {
        Set(c, "wayPoint0", Obj(c.name + "_wayPoint0", x: -6, z: 12));
        Set(c, "wayPoint1", Obj(c.name + "_wayPoint1", x: 6, z: 12));
    }

    // A script with its sounds and drops.
    static T Mob<T>(GameObject go, string sound, GameObject[] drops, params (string, object)[] fields) where T : Component, new()
    {
        T c = Add<T>(go, ("_attackSound", Clip(sound + "_attack")), ("_hurtSound", Clip(sound + "_hurt")), ("_dieSound", Clip(sound + "_die")));
        if (drops.Length > 0) Set(c, "_dropItem", drops);
        foreach (var (f, v) in fields) Set(c, f, v);
        return c;
    }

    // A boss's helper wave: hidden until the boss is shot, then a spawner at `SpawnPoints`.
    static GameObject Wave(GameObject boss, GameObject helper)
    {
        GameObject wave = Obj("__BossWaveMobs", boss, active: false);
        Add<RespawnMobMgr>(wave, ("_enemy", new[] { helper }));
        return wave;
    }

    // The enemies, bosses and spawners of story stage 1 to 5, added at the end of its builder.
    static void StageEnemies(int stage)
    {
        EnemyPrefabs();
        if (stage == 1)
        {
            // A magazine every 30 s, counted by the tutorial's mission.
            Add<regenMagItem>(Obj("__RegenMag"), ("_dropMag", Drop("mag")));
            return;
        }
        GameObject points = Obj("SpawnPoints");
        for (int i = 0; i < 4; i++) Obj($"SpawnPoint{i + 1}", points, i < 2 ? 50 * i - 25 : 0, 0, i < 2 ? 0 : 50 * i - 125);
        Mission mission = Part("__Mission").GetComponent<Mission>();
        switch (stage)
        {
            case 2:
                // 14 mobs; the king comes at the 14th kill and is the 15th.
                Patrols<patrolEnemy>("patrolEnemy", 14);
                GameObject king = Place<KingEnemy>("KingEnemy", "King", 0, 45).gameObject;
                king.SetActive(false);
                Set(mission, "_bossMob", king);
                break;
            case 3:
                Patrols<patrolEnemy>("patrolEnemy", 15);
                Place<PsyEnemy>("PsyEnemy", "PsyBoss", 0, 45);
                Place<PatrolCivilian>("PatrolCivilian", "Civilian", -15, -25);
                break;
            case 4:
                Add<zombieRespawn>(Obj("__ZombieRespawn"), ("_enemy", new[] { prefabs["ZombieEnemy"] }), ("maxRespawnNum", 30));
                break;
            case 5:
                // 44 squids, 15 spawned, the king squid: the 60 kills.
                Add<RespawnMobMgr>(Obj("__RespawnMobs"), ("_enemy", new[] { prefabs["MakeSquidEnemy"] }));
                Patrols<squidEnemy>("squidEnemy", 44);
                Place<KingSquidEnemy>("KingSquidEnemy", "KingSquidBoss", 0, 45);
                break;
        }
    }

    // `count` copies in a ring around the start, 18 to 30 away, each patrolling its own short beat.
    static void Patrols<T>(string prefab, int count) where T : Component
    {
        for (int i = 0; i < count; i++)
        {
            Vector3 p = Quaternion.Euler(0, 360f * i / count, 0) * new Vector3(0, 0, 18 + 6 * (i % 3));
            Place<T>(prefab, $"{prefab}{i + 1}", p.x, p.z);
        }
    }

    // A copy of a prefab at x z under its own name, patrolling between two points 4 to either side.
    static T Place<T>(string prefab, string name, float x, float z) where T : Component
    {
        var go = (GameObject)Object.Instantiate(prefabs[prefab], new Vector3(x, 0, z), Quaternion.identity);
        go.name = name;
        T c = go.GetComponent<T>();
        Set(c, "wayPoint0", Obj(name + "_wayPoint0", null, x - 4, 0, z));
        Set(c, "wayPoint1", Obj(name + "_wayPoint1", null, x + 4, 0, z));
        return c;
    }
}
