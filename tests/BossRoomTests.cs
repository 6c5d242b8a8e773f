using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BossRoomTests
{
    [Fact]
    public void ResourcesFolderIsCachedCopiedAndForgotten()
    {
        var game = new Game();
        game.Start("0_startScene");
        RSC.Load("Effects");
        Assert.Equal("FireEffect", RSC.Get("FireEffect").name);
        GameObject fire = RSC.Instance("FireEffect", "Fire1", 1, 2, 3);
        Assert.Equal(new Vector3(1, 2, 3), fire.transform.position);
        Assert.Same(fire, GameObject.Find("Fire1"));
        RSC.Remove("Smoke", "Nothing");
        Assert.Throws<KeyNotFoundException>(() => RSC.Get("Smoke"));
        Assert.Throws<KeyNotFoundException>(() => RSC.Get("Sound"));
        Assert.NotNull(RSC.Get("Spark"));
        Sound sound = Sound.Instance;
        Assert.Same(sound, Sound.Instance);
        Assert.NotNull(sound.GetComponent<AudioSource>());
        sound.PlayEffect();
        Assert.DoesNotContain("sound", game.Run("wait 0.02"));
    }
}
