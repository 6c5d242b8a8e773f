/*
 * Drives the simulated game through stage scenes and checks the boss room, its walkers, pickups,
 * the resource cache and the practice player. Each test builds a Game and loads a level with
 * Start. It then sends text commands through Run (tap, enter, hit, add, show, wait) or advances
 * time with Wait, and asserts on objects looked up by name. Run returns the log of what happened,
 * so many checks search that text for music, fog or level lines. Play writes the stage, story-mode
 * and gun statics before Start, and static state such as Time.timeScale outlives a test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossRoomTests
{
    /// <summary>
    /// Levels is indexed by the stage number itself, so Play(game, 3) loads "2_stage2_hollywood";
    /// stages 0 and 1 map to null and are not played here.
    /// </summary>
    static readonly string[] Levels = { null, null, "2_stage1_forest", "2_stage2_hollywood", "2_stage3_zombie" };

    static string Play(Game game, int stage)
    {
        LevelSelectMgr.selectStage = stage;
        EquipMgr.isStoryMode = true;
        EquipMgr.equipNumber = 1;
        return game.Start(Levels[stage]);
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static Vector3 At(string name) => Find(name).transform.position;
    /// <summary>
    /// Gathers the T of every scene object; Where(c =&gt; c) relies on the implicit bool of a Unity
    /// Object to drop objects that have no T.
    /// </summary>
    static T[] All<T>() where T : Component => Engine.objects.Select(g => g.GetComponent<T>()).Where(c => c).ToArray();

    [Fact]
    public void BossRoomCutsceneSkipWavesDeadlineWayBackAndBossMusicOnce()
    {
        var game = new Game();
        Play(game, 3);
        var nav = Find("SKY3").GetComponent<NavMeshAgent>();
        var mission = Find("__Mission").GetComponent<Mission>();
        // Outside the cutscene the skip button is hidden, so the tap only reports that.
        Assert.Contains("the SkipAnimation button is hidden", game.Run("tap SkipAnimation"));
        // Reaching the boss-room portal switches the player's nav agent off at once; about a
        // second later the cutscene is up and the HUD and the sky, UI and minimap cameras are
        // gone.
        game.Run("enter SKY3 PortalBossRoom");
        Assert.False(nav.enabled);
        game.Wait(1.1f);
        Assert.True(Find("BossAni") && !Find("HUD") && !Find("SkyCamera") && !Find("UICamera") && !Find("MiniMapCamera"));
        Assert.True(mission.isTimeStop && PortalMgr.isBossAniPlay);
        Assert.Null(Find("SkipBtn"));
        // The skip button shows only once the cutscene has run about 3 s, 4.1 s after the portal.
        game.Wait(3);
        Assert.NotNull(Find("SkipBtn"));
        game.Run("tap SkipAnimation");
        Assert.True(Find("HUD") && !Find("BossAni") && !PortalMgr.isBossAniPlay);
        // Skipping puts the player on BossRoomStartPosition and turns on the room's fog.
        Assert.Equal(At("BossRoomStartPosition"), At("SKY3"));
        Assert.Contains("fog ExponentialSquared, density 0.11", game.Run("show"));
        // The nav agent is back within 0.4 s of the skip, and the entry portal has been removed.
        game.Wait(0.4f);
        Assert.True(nav.enabled);
        Assert.Null(Find("PortalBossRoom"));

        // Waves of three walkers every 7 s at BossEnemys; popup in, out after 8 s; the fire doors
        // part; the timer runs again and the fire wall comes 1 unit a second from 14 s.
        Assert.Contains("music boss_room_music plays on SkyCamera", game.Run("enter SKY3 Trigger_wave"));
        // Wave walkers keep the bare prefab name, without "(Clone)", so Find and At reach them;
        // they spawn unparented at z 229 to 230.
        game.Wait(0.1f);
        Assert.Equal(3, All<FanBossRoomEnemy>().Length);
        Assert.All(All<FanBossRoomEnemy>(), w => Assert.Null(w.transform.parent));
        Assert.InRange(At("FanBossRoomEnemy").z, 229, 230);
        // MessagePopup has slid to y 0 within half a second of the trigger.
        game.Wait(0.5f);
        Assert.Equal(0, Find("MessagePopup").transform.localPosition.y, 1);
        // At 7.6 s the second wave is in (3 + 3 = 6), and the walker Find reaches has moved below
        // z 220.
        game.Wait(7);
        Assert.Equal(6, All<FanBossRoomEnemy>().Length);
        Assert.True(Find("FanBossRoomEnemy").transform.position.z < 220);
        // Timeline: 0.1 + 0.5 + 7 + 6.3 = 13.9 s after the trigger the popup is back out at y 800
        // and the timer is still stopped, just before the 14 s mark.
        game.Wait(6.3f);
        Assert.Equal(800, Find("MessagePopup").transform.localPosition.y, 1);
        Assert.True(mission.isTimeStop);
        float wall = At("DeadLine").z;
        // At 14.9 s the fire doors stand at x −7 and 7 and the timer runs. The wall moves 1 unit a
        // second from 14 s, so it has gone about 0.9; the 0.8 to 1 range allows for frame steps.
        game.Wait(1);
        Assert.Equal((-7f, 7f), (At("FireMove_L").x, At("FireMove_R").x));
        Assert.False(mission.isTimeStop);
        Assert.InRange(At("DeadLine").z - wall, 0.8f, 1);

        // The way back stops the wall, wakes the boss and its music trigger, and leaves the fog.
        game.Run("enter SKY3 PortalComeback");
        // Measured after the way-back portal; the wall must stay put over the next 1.4 s.
        wall = At("DeadLine").z;
        Assert.True(Find("BossSoundTrigger") && Find("PortalComeback").GetComponent<PortalComeback>().bossMob.activeSelf);
        game.Wait(1.4f);
        Assert.Equal(wall, At("DeadLine").z);
        Assert.Equal(At("ComebackPos"), At("SKY3"));
        // Back outside, "show" lists no fog at all.
        Assert.DoesNotContain("fog", game.Run("show"));
        Assert.True(nav.enabled);
        Assert.Contains("music boss_music plays on SkyCamera", game.Run("enter SKY3 BossSoundTrigger"));
        // The boss music trigger plays only on the first entry; a second entry logs no music.
        Assert.DoesNotContain("music", game.Run("enter SKY3 BossSoundTrigger"));
    }

    [Fact]
    public void WalkersDieAtTheDeadlineHurtOnContactAndTakeBulletDamage()
    {
        var game = new Game();
        Play(game, 2);
        var sky = Find("SKY3").GetComponent<SkyState>();
        // Each of the three walker kinds is destroyed on touching the DeadLine.
        foreach (string kind in new[] { "bossRoomEnemy", "FanBossRoomEnemy", "ZombieBossRoomEnemy" })
        {
            game.Run($"add {kind} 0 0 20");
            game.Run($"hit {kind}(Clone) DeadLine");
            Assert.Null(Find(kind + "(Clone)"));
        }
        // Contact: the grade's damage less defence, and the walker is gone.
        game.Run("add ZombieBossRoomEnemy 0 0 20");
        var walker = Find("ZombieBossRoomEnemy(Clone)").GetComponent<ZombieBossRoomEnemy>();
        int hp = sky.skyHP;
        game.Run("hit ZombieBossRoomEnemy(Clone) SKY3");
        // Worked: from skyHP 100, with enemyDamage d and defence e, one contact leaves 100 − (d −
        // e).
        Assert.Equal(hp - (walker.enemyDamage - sky.defence), sky.skyHP);
        Assert.Null(Find("ZombieBossRoomEnemy(Clone)"));
        // Walking: bossRoomEnemy to its left, the others forward, 2 units a second.
        game.Run("add bossRoomEnemy 0 0 20");
        game.Wait(1);
        // One second at 2 units a second takes bossRoomEnemy from x 0 to −2.
        Assert.Equal(-2, At("bossRoomEnemy(Clone)").x, 1);
        // A bullet takes bulletDamage; at 0 HP the walker dies and is gone 3 s later.
        var boss = Find("bossRoomEnemy(Clone)").GetComponent<bossRoomEnemy>();
        int before = boss.enemyHp;
        game.Run("add PlayerBullet 0 0 19");
        game.Run("hit bossRoomEnemy(Clone) #playerBullet");
        Assert.Equal(before - PlayerBulletScript.bulletDamage, boss.enemyHp);
        // HP equal to one bullet's damage makes the next hit bring it to exactly 0, the killing
        // case.
        boss.enemyHp = PlayerBulletScript.bulletDamage;
        game.Run("add PlayerBullet 0 0 19");
        game.Run("hit bossRoomEnemy(Clone) #playerBullet");
        Assert.False(boss.isLive);
        Assert.False(boss.GetComponent<CapsuleCollider>().enabled);
        hp = sky.skyHP;
        game.Run("hit bossRoomEnemy(Clone) SKY3");   // a switched-off collider makes no contact
        Assert.Equal(hp, sky.skyHP);
        // The dead body is removed between 2.9 and 3.1 s after death.
        game.Wait(2.9f);
        Assert.NotNull(Find("bossRoomEnemy(Clone)"));
        game.Wait(0.2f);
        Assert.Null(Find("bossRoomEnemy(Clone)"));
    }

    [Fact]
    public void PickupsSpinAndVanishAndEffectsDoTheirPart()
    {
        var game = new Game();
        Play(game, 2);
        Transform potion = Find("Potion1").transform;
        // Potions spin with scaled time: half a second turns them, while with timeScale 0 another
        // half second leaves the rotation as it was.
        game.Wait(0.5f);
        Quaternion turned = potion.rotation;
        Assert.NotEqual(Quaternion.identity, turned);
        Time.timeScale = 0;
        game.Wait(0.5f);
        Assert.Equal(turned, potion.rotation);
        // Time.timeScale is static, so it goes back to 1 before the rest of this test and any
        // later one.
        Time.timeScale = 1;
        game.Run("hit SKY3 Potion1");
        Assert.Null(Find("Potion1"));

        // RemoveDropItem: gone on contact, or by itself after 13 s.
        game.Run("add lifeItem 0 1 3");
        game.Run("hit SKY3 lifeItem(Clone)");
        Assert.Null(Find("lifeItem(Clone)"));
        // Nothing touches this butter, so only its own 13 s timer removes it, checked on either
        // side of the mark.
        game.Run("add butter 0 1 3");
        game.Wait(12.9f);
        Assert.NotNull(Find("butter(Clone)"));
        game.Wait(0.2f);
        Assert.Null(Find("butter(Clone)"));

        // Tapping FireEffect on FireMove_L spawns the effect at that door's position.
        game.Run("tap FireEffect FireMove_L");
        Assert.Equal(At("FireMove_L"), At("FireEffect(Clone)"));
        Mesh mesh = Find("BossRoomFloor").GetComponent<MeshFilter>().mesh;
        // The generated floor is one quad: four vertices in two triangles sharing the edge 1–2,
        // with every normal facing up.
        Assert.Equal(new[] { 0, 1, 2, 2, 1, 3 }, mesh.triangles);
        Assert.All(mesh.normals, n => Assert.Equal(Vector3.up, n));
        Assert.Equal("Diffuse", Find("BossRoomFloor").GetComponent<MeshRenderer>().material.shader.name);
        Material wall = Find("DeadLine").GetComponent<Renderer>().material;
        Assert.Equal("fire_wall", wall.mainTexture.name);
        // The wall has its own material instance, not shared with the fire doors, which carry the
        // "fire" texture.
        Assert.NotSame(wall, Find("FireMove_L").GetComponent<Renderer>().material);
        Assert.Equal("fire", Find("FireMove_L").GetComponent<Renderer>().material.mainTexture.name);
        Assert.NotNull(Find("BossEnemys").GetComponent<SpawnGizmos>());
    }

    [Fact]
    public void ResourcesFolderIsCachedCopiedAndForgotten()
    {
        var game = new Game();
        game.Start("0_startScene");
        // Load caches a resource folder under its name; Get returns a cached prefab, and Instance
        // places a named copy at the given coordinates.
        RSC.Load("Effects");
        Assert.Equal("FireEffect", RSC.Get("FireEffect").name);
        GameObject fire = RSC.Instance("FireEffect", "Fire1", 1, 2, 3);
        Assert.Equal(new Vector3(1, 2, 3), fire.transform.position);
        Assert.Same(fire, Find("Fire1"));
        // Remove drops the listed names and passes over ones never cached, such as "Nothing". Get
        // then throws KeyNotFoundException for removed or never-loaded names, while the rest stay.
        RSC.Remove("Smoke", "Nothing");
        Assert.Throws<KeyNotFoundException>(() => RSC.Get("Smoke"));
        Assert.Throws<KeyNotFoundException>(() => RSC.Get("Sound"));
        Assert.NotNull(RSC.Get("Spark"));
        // Sound is a singleton whose object carries an AudioSource; a played effect appears in the
        // log of the following 0.02 s step, not at the call.
        Sound sound = Sound.Instance;
        Assert.Same(sound, Sound.Instance);
        Assert.NotNull(sound.GetComponent<AudioSource>());
        sound.PlayEffect();
        Assert.Contains("sound effect", game.Run("wait 0.02"));
    }

    [Fact]
    public void PracticePlayerDrawsItsBoxesPicksUpAndDiesOnEnemyContact()
    {
        var game = new Game();
        Play(game, 2);
        // Adding the player starts its GUI, which logs an HP box and a butter count box.
        string log = game.Run("add Player 0 1 5");
        Assert.Contains("box: 100/100", log);
        Assert.Contains("box: Butter : 0", log);
        var player = Find("Player").GetComponent<playerScript>();
        player.currentHealth = 50;
        // Worked: health 50 plus a potion gives 70, so the box reads 70/100 and the HP sprite fill
        // is 70/100 = 0.7.
        Assert.Contains("box: 70/100", game.Run("hit Player Potion1"));
        Assert.Equal(0.7f, Find("Sprite(HP)").GetComponent<UISprite>().fillAmount, 3);
        Assert.Contains("box: Butter : 1", game.Run("hit Player Butter1"));
        game.Run("add bossRoomEnemy 0 0 9");
        // Enemy contact with health above 0 loads no level; at 0 health the same contact loads
        // 0_startScene.
        Assert.DoesNotContain("level loaded", game.Run("hit Player bossRoomEnemy(Clone)"));
        player.currentHealth = 0;
        game.Run("add bossRoomEnemy 0 0 9");
        Assert.Contains("level loaded: 0_startScene", game.Run("hit Player bossRoomEnemy(Clone)"));
    }
}
