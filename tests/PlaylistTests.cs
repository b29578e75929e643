/*
 * Tests for the song list panel, driven through Host commands on a fresh or restarted game. They
 * check label texts, the music AudioSource clip, the saved prevSong preference and panel
 * visibility. PlayerPrefs set before Restart shape the next start.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlaylistTests
{
    [Fact]
    public void PlaylistFramesTheCurrentSongAndLoadsAPressedOne()
    {
        GameTests.Fresh();
        string[] labels = Host.Labels.Select(l => l.text).ToArray();
        // Five distinct titles, none of them a full clip name with the " - " separator, and empty
        // labels are ignored.
        Assert.Equal(5, labels.Distinct().Count(l => l.Length > 0 && !l.Contains(" - ")));
        Assert.Single(labels, l => l.Contains("♪"));
        Assert.Contains("♪  Opening  ♪", labels);
        AudioSource music = Host.Control.MuzikosGrotuvas.GetComponent<AudioSource>();

        int other = Array.FindIndex(labels, l => !l.Contains("♪"));
        // The song command takes a 1-based position, so array index other becomes other + 1.
        Host.Command("song " + (other + 1));
        Assert.Equal(labels[other] + " - Tap & Rise", music.clip.name);
        Assert.Equal(music.clip.name, PlayerPrefs.GetString("prevSong"));
        // Loading a song also closes the playlist panel.
        Assert.False(Host.Playlist.activeSelf);

        GameTests.Restart();
        music = Host.Control.MuzikosGrotuvas.GetComponent<AudioSource>();
        AudioClip current = music.clip;
        // Pressing the framed label must swap in a different clip, named Opening plus the game
        // suffix.
        Host.Command("song " + (Array.FindIndex(Host.Labels, l => l.text.Contains("♪")) + 1));
        Assert.NotSame(current, music.clip);
        Assert.Equal("Opening - Tap & Rise", music.clip.name);
        Assert.Equal(music.clip.name, PlayerPrefs.GetString("prevSong"));
    }

    [Fact]
    public void ListOnOffHidesThePanelAndAListUrlShowsTheLink()
    {
        GameTests.Fresh();
        Assert.True(Host.Playlist.activeSelf);
        Assert.False(Host.PlaylistUrl.activeSelf);
        PlayerPrefs.SetInt("ListOn", 0);
        PlayerPrefs.SetString("ListUrl", "https://songs.example/list");
        GameTests.Restart();
        Assert.False(Host.Playlist.activeSelf);
        StringWriter output = GameTests.Capture();
        Host.Command("songs-url");
        Assert.Contains("OpenURL https://songs.example/list", output.ToString());
    }
}
