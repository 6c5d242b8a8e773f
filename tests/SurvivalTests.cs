/*
 * Drives the survival scenes through a Game harness that starts scenes, advances simulated time
 * with Wait, and issues text commands through Run (add, tap, touch, hit, release), some of whose
 * returned log text is asserted. The static accessors look objects up by name on every read, so
 * they always reflect the scene currently loaded. Survival starts a run past the count-in, and
 * Kill spawns enemies and delivers a bullet collision to each. Best kills and coins are stored
 * through EncryptedPlayerPrefs and checked again after the ready scene is reloaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SurvivalTests
{
    static reSpawnEnemyMgr Waves => GameObject.Find("__RespawnEnemy").GetComponent<reSpawnEnemyMgr>();
    static SurvivalMission Timer => GameObject.Find("__Mission").GetComponent<SurvivalMission>();
    static SkyState Sky => GameObject.Find("SKY3").GetComponent<SkyState>();
    static string Text(string label) => GameObject.Find(label).GetComponent<UILabel>().text;
    /// <summary>
    /// Kill and the hp test read Last() as the enemy just added, and dead enemies drop out of this
    /// list.
    /// </summary>
    static SurvivalEnemy[] Live => Engine.objects.Select(g => g.GetComponent<SurvivalEnemy>()).Where(e => e != null && e.isLive).ToArray();

    // A survival run with a gun equipped, past the 3-2-1-GO count-in.
    static Game Survival(int best = 0)
    {
        var game = new Game();
        EquipMgr.equipNumber = 1;
        EncryptedPlayerPrefs.SetInt("BestTotalKill", best);
        game.Start("2_survivalMode");
        // The count-in traced in the first test takes 1.1 + 2 + 1 + 1 = 5.1 seconds, after which
        // the wave must have started.
        game.Wait(5.1f);
        Assert.True(Timer.isWaveStart);
        return game;
    }

    // Puts n wave-1 enemies beside the player and shoots each dead with a fired bullet.
    static void Kill(Game game, int n)
    {
        string bullet = GameObject.Find("bGun1").GetComponent<GunScript>()._playerBullet.name;
        for (int i = 0; i < n; i++)
        {
            game.Run("add SurvivalEnemy1 0 0 3");
            // The bullet is spawned first so that FindWithTag below has a playerBullet to build
            // the collision from.
            game.Run($"add {bullet} 0 1 0");
            SurvivalEnemy e = Live.Last();
            Engine.Notify(e.gameObject, "OnCollisionEnter", new Collision(GameObject.FindWithTag("playerBullet")));
            Assert.False(e.isLive);
        }
    }

    [Fact]
    public void ReadySceneStartsSurvivalWhereShotEnemiesCountAndTheBestIsShownBack()
    {
        var game = new Game();
        EquipMgr.equipNumber = 1;
        game.Start("1_survivalReadyScene");
        // With no stored best, the label shows zero and no achievement panel is shown yet.
        Assert.Equal("0  kills", Text("Label(BestKillNum)"));
        Assert.Null(GameObject.Find("AchievementPanel0"));
        Assert.Contains("level loaded: 2_survivalMode", game.Run("tap OnClickGamePlay"));
        Assert.False(EquipMgr.isStoryMode);
        game.Wait(1.1f);
        var count = GameObject.Find("Sprite(count3)").GetComponent<UISprite>();
        Assert.Equal("survivalcount3_pad", count.spriteName);
        game.Wait(2);
        Assert.Equal("survivalcount1_pad", count.spriteName);
        game.Wait(1);
        Assert.Equal("survivalcountgo_pad", count.spriteName);
        game.Wait(1);
        Assert.Null(GameObject.Find("CountPanel"));
        Assert.Equal("120", Text("Label(Count)"));

        // About four seconds into the wave, exactly one enemy is alive.
        game.Wait(4);
        SurvivalEnemy enemy = Assert.Single(Live);
        float far = Vector3.Distance(enemy.transform.position, Sky.transform.position);
        game.Wait(0.5f);
        // The enemy must close on the SKY3 object unless it was already within 1.9 units.
        Assert.True(Vector3.Distance(enemy.transform.position, Sky.transform.position) < far || far < 1.9f);

        var gun = GameObject.Find("bGun1").GetComponent<GunScript>();
        Rect shot = gun._shotBtn.pixelInset;
        // Touching one pixel inside the shot button's inset fires a single bullet, so the clip
        // drops from 30 to 29.
        game.Run($"touch 0 {(int)(shot.x + 1)} {(int)(shot.y + 1)}");
        Assert.Equal(29, gun.currentBulletNum);
        game.Wait(0.04f);
        game.Run("hit #playerBullet SurvivalEnemy1(Clone)");
        game.Run("release 0");
        Assert.False(enemy.isLive);
        Assert.Equal("1", Text("Label(TotalKill)"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("BestTotalKill"));

        game.Start("1_survivalReadyScene");
        Assert.Equal("1  kills", Text("Label(BestKillNum)"));
    }

    [Fact]
    public void WavesAddSixtySecondsThresholdsPayOnceAndTheBestIsKeptOnlyWhenBeaten()
    {
        var game = Survival(best: 7);
        // Five kills stay under the stored best of 7, so the best is unchanged, while the first
        // threshold pays 10 coins and unlocks panel 0.
        Kill(game, 5);
        Assert.Equal(7, EncryptedPlayerPrefs.GetInt("BestTotalKill"));
        Assert.Equal(10, EncryptedPlayerPrefs.GetInt("ButterCoin"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("achievementPanel0"));
        Assert.Equal("+ 10", Text("Label(AchievBonus)"));
        int left = Timer.timeLeft;
        game.Wait(5);
        Assert.Equal("Wave 2", Text("Label(Wave)"));
        Assert.Equal("10", Text("Label(MaxKill)"));
        // Clearing a wave adds 60 seconds, and the 5-second wait spent in the meantime leaves a
        // net gain of 55 or 56.
        Assert.InRange(Timer.timeLeft, left + 55, left + 56);
        Kill(game, 10);
        left = Timer.timeLeft;
        game.Wait(5);
        Assert.Equal("Wave 3", Text("Label(Wave)"));
        Assert.Equal("10", Text("Label(MaxKill)"));
        Assert.InRange(Timer.timeLeft, left + 55, left + 56);
        // The total of 5 + 10 = 15 kills now beats the old best of 7, so it is saved.
        Assert.Equal(15, EncryptedPlayerPrefs.GetInt("BestTotalKill"));

        game.Run("tap OnClickPause");
        Assert.Contains("level loaded: 2_survivalMode", game.Run("tap OnClickSurvivRestart"));
        game.Wait(5.1f);
        Kill(game, 5);
        Assert.Equal(5, Waves.totalKill);
        // The restarted run reaches five kills again, but the coins stay at 10 because each
        // threshold pays only once.
        Assert.Equal(10, EncryptedPlayerPrefs.GetInt("ButterCoin"));
        Assert.Equal(15, EncryptedPlayerPrefs.GetInt("BestTotalKill"));
        game.Start("1_survivalReadyScene");
        Assert.NotNull(GameObject.Find("AchievementPanel0"));
        Assert.Null(GameObject.Find("AchievementPanel1"));
    }

    [Fact]
    public void EnemiesSpawnedLateGetUpgradedHpAndDamage()
    {
        var game = Survival();
        // Each tuple is a wave start time and the hp and damage expected for an enemy spawned
        // then.
        foreach (var (time, hp, damage) in new[] { (40f, 10, 8), (51f, 100, 18), (71f, 150, 28), (101f, 200, 38) })
        {
            Waves.startTime = time;
            game.Run("add SurvivalEnemy1 0 0 10");
            game.Wait(0.02f);
            Assert.Equal((hp, damage), (Live.Last().enemyHp, Live.Last().enemyDamage));
        }
    }

    [Fact]
    public void DeathOrTimeOutShowsTheEndPopupWithBragAndRestart()
    {
        var game = Survival();
        game.Run("tap OnClickPause");
        Assert.Equal(0f, Time.timeScale);
        game.Run("tap OnClickResume");
        Assert.Equal(1f, Time.timeScale);
        Kill(game, 2);
        // Fixing the seed makes the enemy's attack repeatable, and with one point of sky HP a
        // single hit ends the run.
        Random.seed = 1;
        Sky.skyHP = 1;
        game.Run("add SurvivalEnemy1 0 0 1");
        // The loop steps up to 250 × 0.02 = 5 seconds, stopping as soon as the game pauses on
        // death.
        for (int i = 0; i < 250 && Time.timeScale > 0; i++) game.Wait(0.02f);
        Assert.True(Sky.skyHP <= 0);
        Assert.Equal(0f, Time.timeScale);
        game.Wait(2);
        // After two seconds, the end popup has slid in to rest near y = 0.
        Assert.InRange(GameObject.Find("SurvivalEndPopup").transform.localPosition.y, -5, 0);
        // The brag text carries the two kills made earlier in this run.
        Assert.Contains("feed: \"My Survival Score: 2 Kill\"", game.Run("tap OnBragClicked"));

        Assert.Contains("level loaded: 2_survivalMode", game.Run("tap OnClickSurvivRestart"));
        game.Wait(0.02f);
        Assert.Equal(1f, Time.timeScale);
        game.Wait(5.1f);
        // Setting one second left makes the 1.2-second wait hit the time-out, which pauses the
        // game just like death.
        Timer.timeLeft = 1;
        game.Wait(1.2f);
        Assert.Equal(0f, Time.timeScale);
        game.Wait(2);
        Assert.InRange(GameObject.Find("SurvivalEndPopup").transform.localPosition.y, -5, 0);
    }
}
