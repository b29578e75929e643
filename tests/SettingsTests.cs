/*
 * Tests how remote settings and the update notice flow through PlayerPrefs. REMOTE_SETTINGS points
 * a start at a settings file, and the values in it are stored and then drive the following start.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void RemoteAnswerIsSavedWithPerGameKeysWinningAndUsedByTheNextStart()
    {
        string file = Path.GetTempFileName();
        // The game-scoped X.TapRise.SpeedIni line must override plain SpeedIni, so 12 is expected,
        // not 10, and "true" is stored as 1.
        File.WriteAllLines(file, new[] { "UpdOn=true", "UpdOpt=false", "SpeedIni=10", "X.TapRise.SpeedIni=12", "AdInt=4" });
        GameTests.Fresh();
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS", file);
        GameTests.Restart();
        // A single 1/60 s frame is enough for the answer to be saved.
        Engine.Frame(1 / 60f);
        Assert.Equal(12f, PlayerPrefs.GetFloat("SpeedIni"));
        Assert.Equal(4, PlayerPrefs.GetInt("AdInt"));
        Assert.Equal(1, PlayerPrefs.GetInt("UpdOn"));
        Assert.False(Host.Control.MessageBoard.activeSelf);

        // Cleared so the next start reads only what was saved.
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS", null);
        GameTests.Restart();
        Assert.True(Host.Control.MessageBoard.activeSelf);
        Assert.False(Host.Control.IsejimoMyg.activeSelf);
        Host.Command("tap");
        Host.Command("wait 0.5");
        // One frame at 12, then 12.2 after the first speed-up.
        Assert.InRange(Host.Control.transform.position.y, 6.05f, 6.15f);
    }

    [Fact]
    public void UpdateButtonOpensTheSourceAndShowsTheExit()
    {
        GameTests.Fresh();
        PlayerPrefs.SetInt("UpdOn", 1);
        GameTests.Restart();
        // Before update is pressed, there is nothing for close to reach.
        Assert.StartsWith("reached nothing", Host.Command("close"));
        StringWriter output = GameTests.Capture();
        Host.Command("update");
        Assert.Contains("OpenURL https://play.google.com", output.ToString());
        Assert.True(Host.Control.IsejimoMyg.activeSelf);
        Host.Command("close");
        Assert.False(Host.Control.MessageBoard.activeSelf);
    }
}
