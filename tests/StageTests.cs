/*
 * Drives the game's stages through a scripted Game harness and checks what they do. Each test
 * loads a stage with Play, then sends touch, drag, hit, enter, tap, add and wait commands. It
 * checks the event log those commands return, along with UI labels, widget alphas, positions and
 * static manager fields. Play writes the menu choices into static fields before the level starts,
 * and later asserts depend on the chosen stage, gun and character. The lookup helpers search by
 * name on every call, so they follow whichever stage one Game loaded last. Some checks set HP,
 * kill counts or the timer directly to reach a goal without playing it out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StageTests
{
    static readonly string[] Levels = { "2_stage0_tuto", "2_stage1_forest", "2_stage2_hollywood", "2_stage3_zombie", "2_stage4_squid" };

    // Sets what the menus set (stage, story mode, gun, character), then loads the stage.
    static string Play(Game game, int stage, int equip = 1, int character = 1)
    {
        LevelSelectMgr.selectStage = stage;
        EquipMgr.isStoryMode = true;
        EquipMgr.equipNumber = equip;
        CharacterSelectMgr.characterNumber = character;
        // Levels is zero-based while stage numbers start at 1, so stage 1 loads index 0,
        // "2_stage0_tuto", and stage 5 loads index 4; a stage outside 1 to 5 throws
        // IndexOutOfRangeException.
        return game.Start(Levels[stage - 1]);
    }

    /// <summary>
    /// The logs from touch and release are joined, so a caller can search for a sound that either
    /// event produces.
    /// </summary>
    static string Shoot(Game game) => game.Run("touch 1 900 100") + game.Run("release 1");
    static string Reload(Game game) => game.Run("touch 2 930 280") + game.Run("release 2");
    static string Text(string name) => GameObject.Find(name).GetComponent<UILabel>().text;
    /// <summary>
    /// GameObject.Find returns only active objects, so Shown is false both for hidden objects and
    /// for absent ones.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Mission and Sky are looked up again on each access, so after Play reloads a stage they point
    /// at the new stage's objects.
    /// </summary>
    static Mission Mission => GameObject.Find("__Mission").GetComponent<Mission>();
    static SkyState Sky => GameObject.Find("SKY3").GetComponent<SkyState>();

    [Fact]
    public void PlayerMovesTurnsShootsReloadsPicksUpAndDies()
    {
        var game = new Game();
        Assert.Contains("music stage2_music plays on SkyCamera", Play(game, 2));
        Assert.True(Shown("bGun1") && !Shown("bGun2") && !Shown("mbGun1"));
        GameObject sky = GameObject.Find("SKY3");
        Assert.Equal("character1", sky.GetComponent<Renderer>().material.mainTexture.name);

        // A left-half drag of 100 px up walks forward at the character's 1.6 a second; the minimap follows.
        game.Run("touch 0 200 200");
        game.Run("drag 0 200 300");
        game.Wait(1);
        game.Run("release 0");
        // One second at 1.6 a second gives z near 1.6, and the range of 1.5 to 1.7 allows for
        // frame timing.
        Assert.InRange(sky.transform.position.z, 1.5f, 1.7f);
        Assert.Equal(sky.transform.position.z, GameObject.Find("MiniMapCamera").transform.position.z, 3);
        game.Run("touch 0 800 400");
        game.Run("drag 0 700 400");
        game.Wait(0.5f);
        game.Run("release 0");
        // An |x| above 0.5 in the facing direction means the player has turned more than 30
        // degrees off the z axis, because sin 30° is 0.5.
        Assert.True(Math.Abs(sky.transform.forward.x) > 0.5f);
        // Drags that lift on the other half end too: a walk that lifts on the right, a tilt on the left.
        Transform cam = GameObject.Find("SkyCamera").transform;
        foreach (var (x, lift) in new[] { (200, 600), (800, 300) })
        {
            game.Run($"touch 0 {x} 200");
            game.Run($"drag 0 {x} 300");
            game.Run($"drag 0 {lift} 300");
            game.Run("release 0");
            // Position and camera tilt are captured right after release, and must still match 0.2
            // s later, so no movement continues once the finger lifts.
            var (at, tilt) = (sky.transform.position, cam.localRotation);
            game.Wait(0.2f);
            Assert.Equal((at, tilt), (sky.transform.position, cam.localRotation));
        }

        Assert.Contains("sound shot", Shoot(game));
        // One shot takes the magazine from 30 to 29.
        Assert.Equal("29", Text("Label(CurrentBullet)"));
        GameObject bullet = GameObject.FindWithTag("playerBullet");
        Assert.Equal(100, bullet.GetComponent<Rigidbody>().velocity.magnitude, 2);
        Assert.Equal(12, PlayerBulletScript.bulletDamage);
        Assert.Contains("sound reload", Reload(game));
        Assert.Equal(("30", "119"), (Text("Label(CurrentBullet)"), Text("Label(MaxBullet)")));
        // The pickup is spawned at (0, 0, 5); Unity names spawned copies with a "(Clone)" suffix,
        // which is why the hit targets "dropMag(Clone)".
        game.Run("add dropMag 0 0 5");
        game.Run("hit SKY3 dropMag(Clone)");
        Assert.Equal(("120", "Magazine"), (Text("Label(MaxBullet)"), Text("UI Root/GreenAlert/Label")));

        Sky.DamageCalulate(32);
        Assert.Equal(70, Sky.skyHP);
        Assert.True(Shown("BloodView"));
        game.Run("hit SKY3 Potion1");
        // A potion adds 20 HP, taking 70 to 90; the life item then brings HP to 100.
        Assert.Equal(90, Sky.skyHP);
        game.Run("add lifeItem 0 0 5");
        game.Run("hit SKY3 lifeItem(Clone)");
        Assert.Equal(100, Sky.skyHP);
        Assert.Contains("sound butter", game.Run("hit SKY3 Butter1"));
        Assert.InRange(ButterCoin.Instance().butter, 1, 3);
        Assert.Equal(ButterCoin.Instance().butter.ToString(), Text("Label(Butter)"));
        game.Run("hit SKY3 Evidence1");
        Assert.Equal(("1", "Evidence"), (Text("Label(QuestItem)"), Text("UI Root/GreenAlert/Label")));
        Assert.Null(GameObject.Find("Evidence1"));

        // 200 damage exceeds the 100 HP left, and the 2 s wait lets the death sequence play out.
        Sky.DamageCalulate(200);
        Assert.Contains("sound dead", game.Run("wait 2"));
        Assert.Equal(0, Time.timeScale);
        // The game over panel only has to be near y 0, anywhere from -1 to 0.
        Assert.InRange(GameObject.Find("GameOverPanel").transform.localPosition.y, -1f, 0f);
        Assert.Equal(0, GameObject.Find("Sprite(HP_bar)").GetComponent<UISprite>().fillAmount);
    }

    [Fact]
    public void TutorialFadesThenMagazinesAndTargetsOpenThePortalWhichClearsWithGrade()
    {
        var game = new Game();
        Play(game, 1);
        Func<string, float> alpha = n => GameObject.Find(n).GetComponent<UIWidget>().alpha;
        // Alpha timeline: at 1.4 s image 1 is clear and skip is hidden; at 2.5 s both are near 1;
        // at 3.5 s only skip has faded back; at 5.7 s image 2 has replaced image 1.
        game.Wait(1.4f);
        Assert.Equal(0, alpha("TutoImage1"));
        Assert.False(Shown("Label(Skip)"));
        game.Wait(1.1f);
        Assert.Equal(1, alpha("TutoImage1"), 1);
        Assert.Equal(1, alpha("Label(Skip)"), 1);
        game.Wait(1);
        Assert.Equal(1, alpha("TutoImage1"));
        Assert.Equal(0, alpha("Label(Skip)"), 1);
        game.Wait(2.2f);
        Assert.Equal((0f, 1f), (alpha("TutoImage1"), alpha("TutoImage2")));
        game.Run("tap OnClickPassButton");
        Assert.False(Shown("TutoImage2") || Shown("Label(Skip)"));

        for (int i = 1; i <= 3; i++) game.Run($"hit SKY3 Mag{i}");
        Reload(game);
        // The one second wait lets the gun's first-shot delay pass before the five shots start.
        game.Wait(1);
        for (int i = 1; i <= 5; i++)
        {
            Shoot(game);
            game.Run($"hit Target{i} #playerBullet");
            game.Wait(0.2f);
        }
        // With 3 magazines and 5 targets down, the submission label asks for the blue portal.
        Assert.Equal(("3", "5"), (Text("Label(QuestItem)"), Text("Label(Kill)")));
        Assert.Equal("Find Blue Portal!", Text("UI Root/SubMissionCpl/Label"));
        game.Run("hit SKY3 Butter1");
        Sky.DamageCalulate(42);
        Assert.Equal(60, Sky.skyHP); // grade B between 31 and 79 HP: two stars, two chimes

        // Before the stage is cleared, the next-chapter button is hidden, so tapping it does
        // nothing.
        Assert.Contains("the OnClickNextChapter button is hidden", game.Run("tap OnClickNextChapter"));
        string log = game.Run("enter SKY3 ClearPortal") + game.Run("wait 4");
        Assert.Contains("sound clear", log);
        Assert.Contains("sound grade (x2)", log);
        Assert.Equal(2, Mission.missionGrade);
        Assert.True(Shown("Star1") && Shown("Star2") && !Shown("Star3") && !Shown("Ctrl_Main"));
        Assert.Equal(0, GameObject.Find("GameClearPanel").transform.localPosition.y, 0);
        // Clearing stage 1 stores 2 under "CurrentStage2"; stage 4 later stores 5 under
        // "CurrentStage5", so clearing stage n stores n+1 under CurrentStage{n+1}.
        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("CurrentStage2"));
        Assert.Equal(ButterCoin.Instance().butter, EncryptedPlayerPrefs.GetInt("ButterCoin"));
        Assert.True(ButterCoin.Instance().butter > 0);
        Assert.Contains("level loaded: VideoScene", game.Run("tap OnClickNextChapter"));
        // Moving to the next chapter advances selectStage from 1 to 2.
        Assert.Equal(2, LevelSelectMgr.selectStage);
    }

    [Fact]
    public void InGameMenuPausesSetsUpAsksAndLeavesWithTheStartMenusAimSensitivity()
    {
        var game = new Game();
        game.Start("0_startScene");
        game.Run("tap GameSetting");
        game.Run("tap OnClickFastBtn");
        // A new Game built on a copy of the stored preferences carries the start menu's fast
        // setting into the stage.
        game = new Game(new Dictionary<string, string>(PlayerPrefs.values));
        Play(game, 2);
        Assert.Equal(0.6f, MenuMgr.aim_sensitivity, 4);
        Assert.Equal(0.6f, Scenes.Part("Sprite(Sensi_bar)").GetComponent<UISprite>().fillAmount, 4);

        game.Run("tap OnClickPause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("BlackBG") && Shown("MenuPanel"));
        // While paused, the popup tap shows no MissionPopup; after resume the same tap does.
        game.Run("tap OnClickPopup");
        Assert.False(Shown("MissionPopup"));
        game.Run("tap OnClickSettings");
        // From inside settings, Main opens no caution; after Done the same tap asks for
        // confirmation.
        game.Run("tap OnClickMain");
        Assert.True(Shown("SettingPanel") && !Shown("MainCaution"));
        game.Run("tap OnOffBgSound");
        game.Run("tap OnOffEffectSound");
        Assert.Equal("soundoff_pad", GameObject.Find("BGSound").GetComponent<UISprite>().spriteName);
        Assert.Equal("soundoff_pad", GameObject.Find("EffectSound").GetComponent<UISprite>().spriteName);
        Assert.False(GameObject.Find("SkyCamera").GetComponent<AudioSource>().enabled);
        // Two slow taps take the sensitivity from 0.6 to 0.4, a step of 0.1 a tap, and the new
        // value is saved as "aimSens".
        game.Run("tap OnClickSlowBtn");
        game.Run("tap OnClickSlowBtn");
        Assert.Equal(0.4f, EncryptedPlayerPrefs.GetFloat("aimSens"), 4);
        game.Run("tap OnClickDone");
        game.Run("tap OnClickMain");
        Assert.True(Shown("MainCaution") && !Shown("SettingPanel"));
        game.Run("tap OnClickNo");
        game.Run("tap OnClickResume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("MenuPanel") || Shown("BlackBG"));
        game.Run("tap OnClickPopup");
        Assert.True(Shown("MissionPopup"));

        // The brag reads the survival kill count, which a story stage has none of; the plain post goes out.
        string log = game.Run("tap OnBragClicked");
        Assert.Contains("error: NullReferenceException in GameMenuMgr.OnBragClicked", log);
        Assert.DoesNotContain("feed", log);
        Assert.Contains("feed: \"\" ", game.Run("tap FacebookPost"));
        Assert.DoesNotContain("2_survivalMode", game.Run("tap OnClickSurvivRestart"));

        // The ways out, each from a fresh stage: restart asks first; main goes to the splash unpaused.
        game.Run("tap OnClickPause");
        game.Run("tap OnClickRestart");
        Assert.Contains("2_loadingScene", game.Run("tap OnClickRestartYes"));
        // The stage is loaded again, because restart left it.
        Play(game, 2);
        game.Run("tap OnClickPause");
        game.Run("tap OnClickMain");
        Assert.Contains("level loaded: 0_splashScene", game.Run("tap OnClickMainYes"));
        // Leaving through main restores timeScale to 1, even though the pause had set it to 0.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void HitsLoseTheDefenceBulletsCarryGunAndCharacterDamageAndStageOneStartsEmpty()
    {
        var game = new Game();
        // (gun, character, bullet damage, HP after a hit of 10)
        foreach (var (gun, character, damage, hp) in new[] { (1, 2, 11, 93), (3, 9, 33, 98), (5, 10, 87, 97), (8, 11, 60, 91) })
        {
            Play(game, 2, gun, character);
            // Each row loads a fresh stage with that gun and character, checks the bullet damage
            // after one shot, and checks HP after a fixed hit of 10.
            game.Wait(1.1f); // the gun's first shot waits its shot delay
            Shoot(game);
            Assert.Equal(damage, PlayerBulletScript.bulletDamage);
            Sky.DamageCalulate(10);
            Assert.Equal(hp, Sky.skyHP);
        }

        // The 50-round gun on stage 1: nothing to fire or reload until a magazine gives 30, which one
        // reload moves in whole.
        Play(game, 1, 4);
        game.Wait(0.2f);
        Assert.Equal(("0", "0"), (Text("Label(CurrentBullet)"), Text("Label(MaxBullet)")));
        Assert.Contains("sound out_of_ammo", Shoot(game));
        // With an empty reserve, reload plays no reload sound.
        Assert.DoesNotContain("sound reload", Reload(game));
        game.Run("hit SKY3 Mag1");
        Assert.Equal("30", Text("Label(MaxBullet)"));
        Assert.Contains("sound reload", Reload(game));
        // All 30 reserve rounds fit in the 50-round gun, so one reload empties the reserve.
        Assert.Equal(("30", "0"), (Text("Label(CurrentBullet)"), Text("Label(MaxBullet)")));

        // The magazine-only gun: a full magazine of its type, one shot a tap.
        game.Run("add NormalGun 0 1 0");
        var normal = GameObject.Find("NormalGun(Clone)").GetComponent<NormalGunStat>();
        // The spawned gun gets 0.3 s to set itself up before its full count of 50 is checked.
        game.Wait(0.3f);
        Assert.Equal(50, normal.currentBulletNum);
        Shoot(game);
        Assert.Equal(49, normal.currentBulletNum);
    }

    [Fact]
    public void EachStagesGoalOpensItsPortalTheTimerHoldsWhilePausedAndTheDocumentClears()
    {
        var game = new Game();
        // Stage 2: the mission popup grows to 1.1, then fades and hides; evidence and kills open the portal.
        Play(game, 2);
        game.Wait(2.1f);
        // At 2.1 s the popup is at scale 1.1; at 6.5 s its label alpha is near 0.5; by 7.1 s it is
        // hidden.
        Assert.Equal(1.1f, GameObject.Find("MissionPopup").transform.localScale.x, 3);
        game.Wait(4.4f);
        Assert.Equal(0.5f, GameObject.Find("UI Root/MissionPopup/Label").GetComponent<UILabel>().alpha, 1);
        game.Wait(0.6f);
        Assert.False(Shown("MissionPopup"));
        for (int i = 1; i <= 5; i++) game.Run($"hit SKY3 Evidence{i}");
        Assert.False(Shown("ClearPortal"));
        Mission.currentEnemy = 15;
        // A short wait lets the stage see the kill count that was set directly; five evidence
        // items alone did not open the portal.
        game.Wait(0.02f);
        Assert.True(Shown("ClearPortal"));
        Sky.DamageCalulate(72); // 30 HP left: grade C
        game.Run("enter SKY3 ClearPortal");
        game.Wait(1.1f);
        Assert.Equal(3, Mission.missionGrade);

        // Stages 3 and 4: kills and all items but one show the portal view, the last item the portal.
        foreach (var (stage, item) in new[] { (3, "Map"), (4, "Key") })
        {
            Play(game, stage);
            Mission.currentEnemy = Mission.maxEnemy;
            for (int i = 1; i <= 4; i++) game.Run($"hit SKY3 {item}{i}");
            Assert.True(Shown("PortalView") && !Shown("ClearPortal"));
            game.Run($"hit SKY3 {item}5");
            Assert.True(Shown("ClearPortal"));
        }

        // Stage 4 counts down a tick per 1.1 s, not while paused; the document clears the stage.
        Play(game, 4);
        // After 1.2 s one tick has passed, so the count starts at 290; a 2.5 s pause leaves it at
        // 289, and 1.1 s more takes it to 288.
        game.Wait(1.2f);
        Assert.Equal("289", Text("Label(Count)"));
        game.Run("tap OnClickPause");
        game.Wait(2.5f);
        game.Run("tap OnClickResume");
        Assert.Equal(289, Mission.timeLeft);
        game.Wait(1.1f);
        Assert.Equal(288, Mission.timeLeft);
        Mission.timeLeft = 50; // grade B from 40 to 74 seconds left
        game.Run("enter SKY3 Document");
        Assert.True(Shown("DocView"));
        // The 6.1 s wait covers the document view before the clear sound.
        Assert.Contains("sound clear", game.Run("wait 6.1"));
        Assert.True(Mission.isMissionClear);
        Assert.Equal(2, Mission.missionGrade);
        Assert.Equal(5, EncryptedPlayerPrefs.GetInt("CurrentStage5"));

        // Stage 5: the kills bring the item to one of six points, the sixth included; taking it opens
        // the portal. Under 20 the timer goes red; at 0 the player is dead.
        int seed = 0;
        // Up to 100 seeds are tried, replaying stage 5 each time. The seed is set after the stage
        // loads, but before the kill count that places the item, so the placement follows the
        // seed. The loop stops once the item lands on point 6.
        for (; seed < 100; seed++)
        {
            Play(game, 5);
            UnityEngine.Random.seed = seed;
            Mission.currentEnemy = 60;
            game.Wait(0.02f);
            // Unity's Vector3 == compares within a small tolerance, not exactly.
            if (GameObject.Find("majesticButter(Clone)").transform.position == GameObject.Find("respawnButterPos6").transform.position) break;
        }
        Assert.True(seed < 100);
        Assert.True(Shown("PortalView") && !Shown("ClearPortal"));
        game.Run("hit SKY3 majesticButter(Clone)");
        Assert.True(Shown("ClearPortal"));
        Mission.timeLeft = 20;
        // One tick takes 20 to 19, which is under 20, so the count turns red; from 1, a tick
        // reaches 0 and time stops.
        game.Wait(1.1f);
        Assert.Equal(Color.red, GameObject.Find("Label(Count)").GetComponent<UILabel>().color);
        Mission.timeLeft = 1;
        game.Wait(1.2f);
        Assert.Equal(0, Time.timeScale);
    }
}
