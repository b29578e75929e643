/*
 * Drives the scene that Host builds, both through its text commands and by calling scripts
 * directly. It checks the main script's statics and the tiles, canvases and audio left in
 * Engine.Objects. Each test starts from Fresh, which clears saved prefs and rebuilds the scene, so
 * no test sees prefs set by another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts share statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    internal static void Fresh()
    {
        // Deleting the file drops every pref an earlier test set, such as AdInt or AdOn. With
        // REMOTE_SETTINGS unset, a remote fetch gets no answer.
        PlayerPrefs.DeleteAll();
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS", null);
        Host.Load();
    }

    internal static void Restart()
    {
        // StartOver is called directly, skipping the Replay button's active check, and the frame
        // then runs Awake and Start for whatever it created.
        Host.Control.StartOver();
        Engine.Frame(1 / 60f);
    }

    internal static StringWriter Capture()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    static List<RectTransform> Tiles()
    {
        // Among the objects Build makes, only the unlisted tile template has a RectTransform, so
        // this lists the tile copies, lowest first.
        return Engine.Objects.Select(o => o.GetComponent<RectTransform>()).Where(t => t != null).OrderBy(t => t.anchoredPosition.y).ToList();
    }

    [Fact]
    public void StartStacksFiveTilesInChangingLanes()
    {
        Fresh();
        List<RectTransform> tiles = Tiles();
        Assert.Equal(5, tiles.Count);
        for (int i = 0; i < 5; i++)
        {
            // The fifth tile, for example, sits at -65.86 + 4 × 127.1 = 442.54.
            Assert.Equal(-65.86f + 127.1f * i, tiles[i].anchoredPosition.y, 2);
            if (i > 0)
                Assert.NotEqual(tiles[i - 1].anchoredPosition.x, tiles[i].anchoredPosition.x);
        }
        Assert.False(Host.Control.DeadCanvas.activeSelf);
        Assert.False(Host.Control.MessageBoard.activeSelf);
        Assert.Equal(0, MainControlScript.ScoreNumber);
    }

    [Fact]
    public void TapScoresATileOnceAndStartsTheRise()
    {
        Fresh();
        ScriptForKeys first = Host.LowestTile().GetComponent<ScriptForKeys>();
        Host.Command("tap");
        // A second disablebutton on the tapped tile must not score again.
        first.disablebutton();
        Assert.Equal(1, MainControlScript.ScoreNumber);
        Assert.False(first.GetComponent<Button>().interactable);

        Host.Command("wait 0.2");
        AudioSource music = Host.Control.MuzikosGrotuvas.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal(2f, music.time);
        Assert.False(Host.Control.StartTextWhichDisapears.activeSelf);
        // One frame at 7.2, then 7.4 after the first speed-up.
        Assert.InRange(Host.Control.transform.position.y, 1.45f, 1.5f);
        Assert.Equal(6, Tiles().Count);
    }

    [Fact]
    public void TileZeroScoresWithoutStartingAndTakesNoTapBeforeTheStart()
    {
        Fresh();
        ScriptForKeys zero = Host.LowestTile().GetComponent<ScriptForKeys>();
        zero.IDFOrTheTiles = 0;
        Host.Command("wait 0.1");
        Assert.StartsWith("reached nothing", Host.Command("tap"));

        zero.disablebutton();
        Assert.Equal(1, MainControlScript.ScoreNumber);
        Assert.False(MainControlScript.Started);
        Host.Command("tap");
        Assert.True(MainControlScript.Started);
        Host.Command("wait 0.1");
        // Once the run has started, tile zero takes raycasts again.
        Assert.True(zero.GetComponent<Image>().raycastTarget);
    }

    [Fact]
    public void LongRunSpeedsUpAndDropsTilesFarBelow()
    {
        Fresh();
        // 65 rounds of one tap and 6 frames each make 6.5 s.
        for (int i = 0; i < 65; i++)
        {
            Host.Command("tap");
            Host.Command("wait 0.1");
        }
        Assert.False(MainControlScript.Death);
        // 7.4 for 3 s, 7.6 for 3 s, then 7.8.
        Assert.InRange(Host.Control.transform.position.y, 48.5f, 49.3f);
        // Fewer tiles than points means tiles were removed, and those left lie at most 10 world
        // units below the camera.
        Assert.True(Tiles().Count < MainControlScript.ScoreNumber);
        Assert.All(Tiles(), t => Assert.True(t.transform.position.y >= Host.Control.transform.position.y - 10));
    }

    [Fact]
    public void LettingATileThroughEndsTheRun()
    {
        Fresh();
        Host.Command("tap");
        GameObject missed = Host.LowestTile();
        AudioSource sound = Host.Control.GetComponent<AudioSource>();
        Host.Command("wait 1");
        Assert.True(MainControlScript.Death);
        Assert.Equal("Pressed", missed.GetComponent<Animator>().Trigger);
        Assert.False(Host.Control.CanvasWhilePlaying.activeSelf);
        Assert.False(Host.Control.MuzikosGrotuvas.GetComponent<AudioSource>().isPlaying);
        // The death canvas is still hidden at 1 s and is shown by 2 s, after the death sound has
        // played once.
        Assert.False(Host.Control.DeadCanvas.activeSelf);
        Assert.StartsWith("reached nothing", Host.Command("tap"));

        Host.Command("wait 1");
        Assert.True(Host.Control.DeadCanvas.activeSelf);
        Assert.Equal("1", Host.Control.DeadCanvasScore.text);
        Assert.Equal("1", Host.Control.DeadCanvasBestScore.text);
        Assert.Equal(1, sound.OneShots);
    }

    [Fact]
    public void ReplayStartsAFreshRunAndKeepsTheBest()
    {
        Fresh();
        Host.Command("tap");
        Host.Command("tap");
        Host.Command("wait 3");
        GameObject oldCamera = Host.Control.gameObject;
        // After 3 s the death canvas shows, so the Replay button under it is active and the
        // restart is a real click.
        Host.Command("restart");
        Host.Command("wait 0.1");
        // False through the implicit bool, since the old camera was destroyed.
        Assert.False(oldCamera);
        Assert.Equal(0, MainControlScript.ScoreNumber);
        Assert.False(MainControlScript.Started || MainControlScript.Death);
        Assert.False(Host.Control.DeadCanvas.activeSelf);
        Assert.Equal(5, Tiles().Count);

        Host.Command("tap");
        Host.Command("wait 3");
        Assert.Equal("1", Host.Control.DeadCanvasScore.text);
        Assert.Equal("2", Host.Control.DeadCanvasBestScore.text);
    }

    [Fact]
    public void RestartShowsTheAdAtTheAdIntthRestartOnlyWhenAdOn()
    {
        Fresh();
        PlayerPrefs.SetInt("AdInt", 2);
        Restart();
        MainControlScript.TheCounter = 0;
        StringWriter output = Capture();
        Restart();
        Restart();
        Restart();
        Assert.DoesNotContain("Advertisement", output.ToString());

        PlayerPrefs.SetInt("AdOn", 1);
        Restart();
        // Reset after a restart so that counting starts from a known point: with AdInt 2, the
        // second restart from here shows the ad.
        MainControlScript.TheCounter = 0;
        Restart();
        Assert.DoesNotContain("Advertisement", output.ToString());
        Restart();
        // Exactly one video line appears, and the counter is back at 0.
        Assert.Single(output.ToString().Split('\n'), l => l == "Advertisement video");
        Assert.Equal(0, MainControlScript.TheCounter);
    }
}
