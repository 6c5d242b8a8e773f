/*
 * Checks the splash scene: its slides cycle from slide1 through slide3 and back. It then loads the
 * start menu with time running and the slideshow gone. Parallel runs are disabled, because tests
 * share static game state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void SplashLoopsSlidesThenLoadsStartMenuWithTimeRunning()
    {
        var game = new Game();
        // timeScale starts at 0, so the final check shows the splash sets it back to 1.
        Time.timeScale = 0;
        game.Start();
        var show = GameObject.Find("SlideShow").GetComponent<GUITexture>();
        Assert.Equal("slide1", show.texture.name);
        Assert.Equal(-240, show.pixelInset.x);
        game.Wait(0.7f);
        Assert.Equal("slide2", show.texture.name);
        game.Wait(1.5f);
        Assert.Equal("slide3", show.texture.name);
        game.Wait(1.5f);
        Assert.Equal("slide1", show.texture.name);
        string log = game.Run("wait 1.5");
        Assert.Contains("level loaded: 0_startScene", log);
        Assert.Equal("0_startScene", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("SlideShow"));
    }
}
