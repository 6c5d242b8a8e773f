/*
 * Exercises enemy behaviour across the story stages. Play builds a fresh Game, sets the menu
 * statics and loads the stage one above its index in Levels. Each test then steers time with Wait
 * and Run and acts through text commands. Shoot fires by adding a bullet and reporting its hit on
 * the named enemy, and can reseed Random just before the last hit so that drop rolls are fixed.
 * Added renames the newest clone so commands can single it out, and Sky and Mission read the
 * player's and the mission's state by object name.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Stage n loads Levels[n − 1], so Play(3) loads "2_stage2_hollywood", the same stage numbers
    /// as the boss room tests.
    /// </summary>
    static readonly string[] Levels = { "2_stage0_tuto", "2_stage1_forest", "2_stage2_hollywood", "2_stage3_zombie", "2_stage4_squid" };

    // Sets what the menus set (stage, story mode, gun, character 1: defence 2, +2 damage), then loads the stage.
    static Game Play(int stage, int equip = 1)
    {
        var game = new Game();
        LevelSelectMgr.selectStage = stage;
        EquipMgr.isStoryMode = true;
        EquipMgr.equipNumber = equip;
        CharacterSelectMgr.characterNumber = 1;
        game.Start(Levels[stage - 1]);
        return game;
    }

    // `times` bullets at the enemy; the last one after Random.seed = seed when given.
    static string Shoot(Game game, string enemy, int times = 1, int? seed = null)
    {
        string log = "";
        for (int i = 0; i < times; i++)
        {
            game.Run("add PlayerBullet 0 0 0");
            // The seed is set after the bullet is added, so only the hit's own random calls use
            // the reseeded generator.
            if (seed != null && i == times - 1) UnityEngine.Random.seed = seed.Value;
            log += game.Run($"hit {enemy} #playerBullet") + "\n";
        }
        return log;
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static SkyState Sky => Find("SKY3").GetComponent<SkyState>();
    static Mission Mission => Find("__Mission").GetComponent<Mission>();
    static int Count(string name) => Engine.objects.Count(g => g.name == name);

    // The last copy of a prefab, renamed so that a command reaches it and not an older one.
    static GameObject Added(string prefab, string name)
    {
        GameObject go = Engine.objects.Last(g => g.name == prefab + "(Clone)");
        go.name = name;
        return go;
    }

    [Fact]
    public void PatrollerWakesChasesHitsAndIsShotDownWithKillAndDrop()
    {
        Game game = Play(2);
        game.Run("add patrolEnemy 0 0 14");
        var mob = Added("patrolEnemy", "Mob").GetComponent<patrolEnemy>();
        game.Wait(1);
        Assert.True(mob.transform.position.x < -1 && Sky.skyHP == 100, "it walks to its first waypoint");

        // Standing near its route draws the patroller to attack: one hit costs 100 − 92 = 8 with
        // defence 2.
        Find("SKY3").transform.position = new Vector3(-4, 1, 8);
        string log = game.Run("wait 2");
        Assert.Contains("sound mob_attack", log);
        Assert.Equal(92, Sky.skyHP);
        Assert.True(Vector3.Distance(mob.transform.position, new Vector3(-4, 1, 8)) < 1.2f);

        Shoot(game, "Mob");
        Assert.Equal(28, mob.enemyHp);
        // With seed 8 the roll is 90, which for a patroller gives lifeItem (see the drop table
        // test), placed at the body's x and z at height 0.5.
        log = Shoot(game, "Mob", 3, seed: 8);
        Assert.Contains("sound mob_die", log);
        Assert.Equal(1, Mission.currentEnemy);
        GameObject drop = Find("lifeItem(Clone)");
        Assert.Equal(new Vector3(mob.transform.position.x, 0.5f, mob.transform.position.z), drop.transform.position);
        // The body stays for 3 s after death.
        game.Wait(2.9f);
        Assert.NotNull(Find("Mob"));
        game.Wait(0.1f);
        Assert.Null(Find("Mob"));
    }

    [Fact]
    public void ZombiesSpawnAtThePointsEveryFourAndAHalfSeconds()
    {
        Game game = Play(4);
        // Skip(1) drops SpawnPoints' own Transform, since GetComponentsInChildren includes the
        // parent.
        var points = Find("SpawnPoints").GetComponentsInChildren<Transform>().Skip(1).Select(t => t.position).ToList();
        // The first zombie appears between 4.4 and 4.6 s and the second 4.5 s later, and the
        // spawner counts both.
        game.Wait(4.4f);
        Assert.Equal(0, Count("ZombieEnemy(Clone)"));
        game.Wait(0.2f);
        GameObject zombie = Find("ZombieEnemy(Clone)");
        Assert.Contains(points, p => Vector3.Distance(p, zombie.transform.position) < 0.5f);
        game.Wait(4.5f);
        Assert.Equal(2, Count("ZombieEnemy(Clone)"));
        Assert.Equal(2, Find("__ZombieRespawn").GetComponent<zombieRespawn>().currentRespawnNum);
    }

    [Fact]
    public void SpawnersStopAtTheirCapsAndTheTutorialGetsAMagazineEveryThirtySeconds()
    {
        Game game = Play(4);
        // From a count of 29, one more zombie comes and then none, so this spawner stops at 30.
        Find("__ZombieRespawn").GetComponent<zombieRespawn>().currentRespawnNum = 29;
        game.Wait(4.6f);
        Assert.Equal(1, Count("ZombieEnemy(Clone)"));
        game.Wait(4.6f);
        Assert.Equal(1, Count("ZombieEnemy(Clone)"));

        game = Play(5);
        var mobs = Find("__RespawnMobs").GetComponent<RespawnMobMgr>();
        // From 14, the squid spawner adds one squid over two waits of 3.1 s and stops at 15.
        mobs.currentRespawnNum = 14;
        game.Wait(3.1f);
        game.Wait(3.1f);
        Assert.Equal((15, 1), (mobs.currentRespawnNum, Count("MakeSquidEnemy(Clone)")));

        game = Play(1);
        // respawnDelay is set 0.1 s short of 30, so the next 0.1 s step brings the first magazine:
        // at y 1, within 25 of the origin on x and z, tagged "mag".
        Build.Set(Find("__RegenMag").GetComponent<regenMagItem>(), "respawnDelay", 29.9f);
        game.Wait(0.1f);
        Transform mag = Find("mag(Clone)").transform;
        Assert.True(mag.position.y == 1 && Math.Abs(mag.position.x) <= 25 && Math.Abs(mag.position.z) <= 25);
        Assert.Equal("mag", mag.tag);
    }

    // Each table at fixed seeds: the first roll of a seed is 4: 81, 0: 72, 22: 21, 20: 17, 19: 65,
    // 17: 60, 30: 39, 8: 90, 14: 4, 39: 10, 37: 5.
    [Fact]
    public void DropTablesAtFixedSeeds()
    {
        Game game = Play(2);
        // The player stands far off at z −50 and time is frozen, so enemies stay where placed and
        // drops can be matched by their x.
        game.Run("add Player 0 0 -50");
        Time.timeScale = 0;
        // Each row gives enemy kind, seed, expected drop and its height, and a null drop means
        // none. Worked: normalEnemy at seed 4 rolls 81 and drops lifeItem at y 1, and at seed 20
        // it rolls 17 and drops nothing. patrolEnemy at seed 17 (roll 60) still drops butter.
        var rows = new (string enemy, int seed, string drop, float y)[]
        {
            ("normalEnemy", 4, "lifeItem", 1), ("normalEnemy", 0, "butter", 0.5f), ("normalEnemy", 22, "dropMag", 0.5f), ("normalEnemy", 20, null, 0),
            ("EnemyScript", 4, "lifeItem", 0), ("EnemyScript", 19, "butter", 0), ("EnemyScript", 17, "dropMag", 0), ("EnemyScript", 30, null, 0),
            ("patrolEnemy", 8, "lifeItem", 0.5f), ("patrolEnemy", 19, "butter", 0.5f), ("patrolEnemy", 17, "butter", 0.5f), ("patrolEnemy", 14, "dropMag", 0.9f), ("patrolEnemy", 39, null, 0),
            ("ZombieEnemy", 14, "dropMag", 0.9f), ("KingEnemy", 39, "butter", 0.5f), ("KingEnemy", 37, "lifeItem", 0.9f),
        };
        for (int i = 0; i < rows.Length; i++)
        {
            var (enemy, seed, drop, y) = rows[i];
            // Each enemy gets its own x, 100 + 10·i, so row 3 stands at x 130.
            float x = 100 + 10 * i;
            game.Run($"add {enemy} {x} 0 50");
            // HP 1 makes the single seeded shot a kill.
            Build.Set(Added(enemy, "E" + i).GetComponent(enemy), "enemyHp", 1);
            Shoot(game, "E" + i, seed: seed);
            var drops = Engine.objects.Where(g => g.GetComponent<RemoveDropItem>() && g.transform.position.x == x).Select(g => $"{g.name} {g.transform.position.y}");
            Assert.Equal(drop == null ? "" : $"{drop}(Clone) {y}", string.Join(", ", drops));
        }
    }

    [Fact]
    public void ABossWakesItsHelpersWhenShotAndItsDeathEndsThem()
    {
        // Each tuple gives the stage, the boss object's name, the helper clone's name and the
        // death sound.
        foreach (var (stage, boss, helper, die) in new[] { (2, "King", "BossMobs(Clone)", "mob_die"), (3, "PsyBoss", "BossMobs(Clone)", "mob_die"), (5, "KingSquidBoss", "SquidBossMobs(Clone)", "squid_die") })
        {
            Game game = Play(stage);
            // In stage 2 the King is absent until the kill count is set to 14.
            if (stage == 2)
            {
                Assert.Null(Find("King"));
                Mission.currentEnemy = 14;
                game.Wait(0.1f);
            }
            // The first shot wakes the boss's __BossWaveMobs child, which has two helpers out 6.1
            // s later.
            Shoot(game, boss);
            Assert.NotNull(Find(boss + "/__BossWaveMobs"));
            game.Wait(6.1f);
            Assert.Equal(2, Count(helper));
            var wave = Find(boss + "/__BossWaveMobs").GetComponent<RespawnMobMgr>();
            if (stage == 2)
            {
                // A helper's death frees its place in the wave.
                Added("BossMobs", "Helper");
                // Three bullets kill a helper, and the wave's count drops from 2 to 1.
                Shoot(game, "Helper", 3);
                Assert.Equal(1, wave.currentRespawnNum);
            }
            // GetComponent by type name reaches each boss's script; HP 1 makes the next shot
            // fatal.
            Build.Set(Find(boss).GetComponent(boss == "King" ? "KingEnemy" : boss == "PsyBoss" ? "PsyEnemy" : "KingSquidEnemy"), "enemyHp", 1);
            int kills = Mission.currentEnemy;
            // The helpers die in the frame of the boss's death.
            string log = Shoot(game, boss);
            Assert.Contains("sound " + die, log);
            // The boss kill adds exactly one to currentEnemy and one to bossKill, so the helpers
            // dying with it add nothing.
            Assert.Equal((1, kills + 1), (Mission.bossKill, Mission.currentEnemy));
            Assert.Null(Find(boss + "/__BossWaveMobs"));
            if (stage == 3) Assert.Null(Find("PsySphere"));
            // 3 s later neither the boss nor any helper is left.
            game.Wait(3);
            Assert.Equal(0, Count(helper) + Count(boss));
        }
    }

    [Fact]
    public void ThePsyBossClosesInAndHitsAndItsSphereHurtsEveryTwoSecondsInside()
    {
        Game game = Play(3);
        // Inside the sphere the caution label is at full alpha within 1 s. Damage comes every 2 s:
        // still 100 at 1.9 s, 74 at 2.1 s and 48 at 4.1 s, so 26 a tick.
        string log = game.Run("enter SKY3 PsySphere");
        game.Wait(1);
        Assert.Equal(1, Find("PsyBoss/PsySphere/CautionPanel/Label(Caution)").GetComponent<UILabel>().alpha);
        game.Wait(0.9f);
        Assert.Equal(100, Sky.skyHP);
        game.Wait(0.2f);
        Assert.Equal(74, Sky.skyHP);
        game.Wait(2);
        Assert.Equal(48, Sky.skyHP);
        // Leaving, re-entering and leaving again stops the ticks, so 2.5 s outside costs nothing.
        game.Run("exit SKY3 PsySphere");
        game.Run("enter SKY3 PsySphere");
        game.Run("exit SKY3 PsySphere");
        game.Wait(2.5f);
        Assert.Equal(48, Sky.skyHP);

        // Within 10 of the player it leaves its patrol, walks up at 2 a second and hits for 20.
        var psy = Find("PsyBoss").GetComponent<PsyEnemy>();
        // Eight units away is inside its range of 10; at 2 units a second it needs about 3.5 s, so
        // the first hit falls in the fourth second: 48 − 18 = 30, its 20 less defence 2.
        Find("SKY3").transform.position = psy.transform.position + new Vector3(0, 1, -8);
        game.Wait(3);
        Assert.Equal(48, Sky.skyHP);
        log = game.Run("wait 1");
        Assert.Contains("sound psy_attack", log);
        Assert.Equal(30, Sky.skyHP);
        Assert.True(Vector3.Distance(psy.transform.position, Find("SKY3").transform.position) < 1.2f);

        // Shot from beyond 10, it stops patrolling and comes for the player.
        Find("SKY3").transform.position = psy.transform.position + new Vector3(0, 1, -15);
        game.Wait(0.5f);
        Shoot(game, "PsyBoss");
        game.Wait(2);
        // Worked: starting 15 away, the boss must have closed at least 3 units in those 2 s.
        Assert.True(Vector3.Distance(psy.transform.position, Find("SKY3").transform.position) < 12);
    }

    [Fact]
    public void OldChasersTakeTenABulletAndTheCivilianCostsFiveHundredHp()
    {
        // With equip 3 the bullets carry 29 damage, yet the two older chasers lose only 10 a
        // bullet.
        Game game = Play(3, equip: 3);
        game.Run("add Player 0 0 -40");
        game.Run("add normalEnemy 0 0 -43");
        game.Run("add EnemyScript 0 0 -60");
        game.Run("add patrolEnemy 0 0 -70");
        var player = Find("Player").GetComponent<playerScript>();
        // The normalEnemy 3 units away hits the player once in 2 s, 100 → 90, and the box shows it
        // on the next step.
        game.Wait(2);
        Assert.Equal(90, player.currentHealth);
        Assert.Contains("box: 90/100", game.Run("wait 0.1"));
        // While paused the player takes no damage.
        game.Run("tap OnClickPause");
        game.Wait(2);
        Assert.Equal(90, player.currentHealth);
        game.Run("tap OnClickResume");
        // Three bullets leave each older chaser at 10, so they lose 10 a shot however strong the
        // bullet is.
        Shoot(game, "normalEnemy(Clone)", 3);
        Shoot(game, "EnemyScript(Clone)", 3);
        Assert.Equal((10, 10), (Find("normalEnemy(Clone)").GetComponent<normalEnemy>().enemyHp, Find("EnemyScript(Clone)").GetComponent<EnemyScript>().enemyHp));
        Assert.Equal(29, PlayerBulletScript.bulletDamage);
        // Two bullets of 29 kill the patroller.
        Shoot(game, "patrolEnemy(Clone)", 2);
        Assert.False(Find("patrolEnemy(Clone)").GetComponent<patrolEnemy>().isLive);

        // Shooting the civilian takes skyHP from 100 to −400, and within 0.1 s the game stops with
        // timeScale 0.
        Shoot(game, "Civilian", 2);
        Assert.Equal(-400, Sky.skyHP);
        game.Wait(0.1f);
        Assert.Equal(0, Time.timeScale);
    }
}
