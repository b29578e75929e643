/*
 * Runs the game in a console: Load builds scene 0 through Build and steps one frame so that its
 * behaviours get Awake and Start, then Main answers each input line with Command. Build keeps the
 * buttons it makes in statics. Command presses one of them or waits whole frames, and State reads
 * those statics and the main script's, so both need Load to have run first.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: the host's part of the engine. Builds scene 0 as the scene file would hold it, runs
/// frames, and turns typed commands into taps, writing a line of state after each.
/// </summary>
public static class Host
{
    public static MainControlScript Control;
    public static GameObject Replay, BoardButton, Playlist, Refresh, PlaylistUrl;
    public static GameObject[] Songs;
    public static Text[] Labels;

    public static void Main()
    {
        Load();
        Console.WriteLine(State());
        string line;
        // Any input that makes Command throw, such as wait with no number, ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    public static void Load()
    {
        Application.productName = "Tap & Rise! - Music";
        // LoadScene destroys every listed object before calling this builder, so each Load, as the
        // tests use it, rebuilds the scene from scratch.
        SceneManager.Scenes[0] = Build;
        SceneManager.LoadScene(0);
        // Engine.Frame calls Awake and Start only for behaviours it has not yet woken, so this
        // frame is what starts the new scene.
        Engine.Frame(1 / 60f);
    }

    static void Build()
    {
        GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource), typeof(MainControlScript));
        Control = camera.GetComponent<MainControlScript>();
        Control.TheMainUICanvas = new GameObject("Canvas", typeof(CanvasGroup));
        // Transform.position scales a child's local offset by this, so 127.1 canvas units become
        // 2.45 world units.
        Control.TheMainUICanvas.transform.localScale = new Vector3(2.45f / 127.1f, 2.45f / 127.1f, 1);

        Control.TheTiles = new GameObject("Tile", typeof(RectTransform), typeof(Image), typeof(Animator), typeof(ScriptForKeys));
        // Kept out of Engine.Objects, the tile serves only as a template: it gets no Awake or
        // Update, LowestTile, State and the tests never see it, and LoadScene does not destroy it.
        Engine.Objects.Remove(Control.TheTiles);
        ScriptForKeys keys = Control.TheTiles.GetComponent<ScriptForKeys>();
        // Instantiate redirects every field that held the original or one of its components, so in
        // each copy this field and the button's Target point at the copy.
        keys.taskaskurmire = Control.TheTiles;
        keys.IDFOrTheTiles = 1;
        Wire(Control.TheTiles, keys, "disablebutton");
        Control.WhereSpawnXTiles = new float[] { -190.65f, -63.55f, 63.55f, 190.65f };

        Control.CanvasWhilePlaying = Make("InGameScore", null, typeof(Text));
        Control.InGameScore = Control.CanvasWhilePlaying.GetComponent<Text>();
        Control.StartTextWhichDisapears = Make("StartText", null, typeof(Text));
        Control.DeadCanvas = Make("DeadCanvas", null);
        Control.DeadCanvasScore = Make("Score", Control.DeadCanvas, typeof(Text)).GetComponent<Text>();
        Control.DeadCanvasBestScore = Make("BestScore", Control.DeadCanvas, typeof(Text)).GetComponent<Text>();
        Replay = Wire(Make("Replay", Control.DeadCanvas), Control, "StartOver");

        Control.MuzikosGrotuvas = Make("Music", null, typeof(AudioSource));
        // Resources.Load gives null when no file matches, and State then prints an empty music
        // name.
        Control.MuzikosGrotuvas.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Music/Opening - Tap & Rise");
        Control.SoundAfterDeath = new AudioClip { name = "Death" };

        Control.MessageBoard = Make("MessageBoard", null);
        BoardButton = Wire(Make("MessageButton", Control.MessageBoard), Control, "MessageButtonAction");
        Control.IsejimoMyg = Wire(Make("IsejimoMyg", Control.MessageBoard), Control, "MessageCanvasExit");

        Playlist = Make("Playlist", null);
        Songs = new GameObject[5];
        Labels = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            // Press sets the selected object before each click, so this one shared handler can see
            // which item was pressed.
            Songs[i] = Wire(Make("M" + (i + 1), Playlist), Control, "ActionPlayListItem");
            Labels[i] = Make("Label", Songs[i], typeof(Text)).GetComponent<Text>();
        }
        Refresh = Wire(Make("Refresh", Playlist), Control, "ActionPlayListRefresh");
        PlaylistUrl = Wire(Make("PlaylistUrl", null), Control, "ActionPlayListUrl");
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject made = new GameObject(name, components);
        if (parent != null)
            made.transform.SetParent(parent.transform, false);
        return made;
    }

    static GameObject Wire(GameObject button, MonoBehaviour target, string method)
    {
        Button wired = (Button)button.AddComponent(typeof(Button));
        wired.Target = target;
        wired.Method = method;
        return button;
    }

    public static string Command(string line)
    {
        // An empty line gives the word "" and falls to default. A double space before a number
        // leaves an empty second word, which makes Parse throw.
        string[] words = line.Trim().Split(' ');
        string reached = string.Empty;
        switch (words[0])
        {
            case "wait":
                // wait 0.2 gives Round(12) = 12 frames of 1/60 s, wait 0.01 rounds 0.6 up to 1
                // frame, and a zero time runs no frames.
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); i > 0; i--)
                {
                    Engine.Frame(1 / 60f);
                }
                break;
            case "tap":
                GameObject tile = LowestTile();
                // A tap counts only while the lowest tile's Image takes raycasts and the canvas
                // group blocks them.
                bool hit = tile != null && tile.GetComponent<Image>().raycastTarget && Control.TheMainUICanvas.GetComponent<CanvasGroup>().blocksRaycasts;
                reached = hit ? Press(tile) : Press(null);
                break;
            case "restart":
                reached = Press(Replay);
                break;
            case "update":
                reached = Press(BoardButton);
                break;
            case "close":
                reached = Press(Control.IsejimoMyg);
                break;
            case "song":
                // Songs count from 1, and a missing or out-of-range number throws.
                reached = Press(Songs[int.Parse(words[1]) - 1]);
                break;
            case "refresh":
                reached = Press(Refresh);
                break;
            case "songs-url":
                reached = Press(PlaylistUrl);
                break;
            default:
                return "unknown command: " + line;
        }
        return reached + State();
    }

    public static GameObject LowestTile()
    {
        // Tiles already tapped (interactable false) are skipped, and the lowest by world y is
        // taken, or null when none is left. Each tile copy has a Button from the template.
        return Engine.Objects.Where(o => o.GetComponent<ScriptForKeys>() != null && o.GetComponent<Button>().interactable).OrderBy(o => o.transform.position.y).FirstOrDefault();
    }

    static string Press(GameObject button)
    {
        // The button's own flag and every ancestor's must be on, so a button under a hidden
        // DeadCanvas or Playlist is not clicked.
        if (button == null || !button.activeInHierarchy)
            return "reached nothing | ";
        EventSystem.current.currentSelectedGameObject = button;
        button.GetComponent<Button>().Click();
        return string.Empty;
    }

    static string State()
    {
        AudioSource music = Control.MuzikosGrotuvas.GetComponent<AudioSource>();
        // Camera y is printed to two decimals, so 1.4567 shows as 1.46.
        return string.Format(CultureInfo.InvariantCulture, "score {0} | started {1} | dead {2} | death canvas {3} score \"{4}\" best \"{5}\" | camera {6:0.00} | tiles {7} | music \"{8}\" playing {9} | board {10} exit {11} | playlist {12} [{13}] | link {14}",
            MainControlScript.ScoreNumber, MainControlScript.Started, MainControlScript.Death, Control.DeadCanvas.activeInHierarchy, Control.DeadCanvasScore.text, Control.DeadCanvasBestScore.text,
            Control.transform.position.y, Engine.Objects.Count(o => o.GetComponent<ScriptForKeys>() != null), music.clip == null ? string.Empty : music.clip.name, music.isPlaying,
            Control.MessageBoard.activeInHierarchy, Control.IsejimoMyg.activeInHierarchy,
            Playlist.activeInHierarchy, string.Join(" / ", Labels.Select(l => l.text)), PlaylistUrl.activeInHierarchy);
    }
}
