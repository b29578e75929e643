using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainControlScript : MonoBehaviour
{
    public static float TheCounter = 1;
    public float StartingTimeForSong = 2f;
    public static int AdInt { get; private set; }
    public static bool AdOn { get; private set; }

    public static bool UpdOn { get; private set; }
    /// <summary>
    /// When false the update prompt cannot be dismissed, since its exit button is hidden.
    /// </summary>
    public static bool UpdOpt { get; private set; }
    public static string UpdSource { get; private set; }

    public static bool ListOn { get; private set; }
    public static string ListUrl { get; private set; }

    private float AxisofY;
    private int LastPosition;
    private int Lane;
    public GameObject TheTiles;
    public float[] WhereSpawnXTiles;
    public GameObject TheMainUICanvas;
    public static bool Started;
    public static bool Death;
    public Text InGameScore;
    public static int ScoreNumber;
    public GameObject StartTextWhichDisapears;
    public Text DeadCanvasScore;
    public Text DeadCanvasBestScore;
    public GameObject DeadCanvas;
    public GameObject CanvasWhilePlaying;
    private bool DeathSoundPlayed, SpeedUpStarted;
    private float SpeedToTheTop = 7.2f;
    private float SpeedToTheTopInc = 0.2f;
    public AudioClip SoundAfterDeath;
    public GameObject MuzikosGrotuvas;
    bool CanShowLentele = false;
    public GameObject MessageBoard;
    public GameObject IsejimoMyg;
    private List<string> playlist;

    void CreateTheTiles()
    {
        // Redraws until the lane differs from the previous one, so two tiles never stack in the
        // same lane.
        LastPosition = Lane;  //Used to randomize so we don't get same tiles all the time
        while (Lane == LastPosition)
        {
            // Range with int arguments excludes the maximum, giving lanes 0 to 3, so
            // WhereSpawnXTiles needs at least four entries.
            Lane = UnityEngine.Random.Range(0, 4);
        }

        KeysPozY += 127.1f;  //Each tile has a height of 127.1 px, so each tile must spawn after the other on the previous tile's

        GameObject Tiles = GameObject.Instantiate(TheTiles);
        Tiles.GetComponent<RectTransform>().anchoredPosition = new Vector3(WhereSpawnXTiles[Lane], KeysPozY, transform.position.z); //This is to where the tiles will spawn each time
        Tiles.transform.SetParent(TheMainUICanvas.transform, false);
    }

    public void MessageButtonAction()
    {
        Application.OpenURL(UpdSource);
        IsejimoMyg.SetActive(true);
    }

    private float KeysPozY = -192.96f;
    bool ShowIsejimoMyg = true;

    void Start()
    {
        // Cached values from the last remote fetch are applied first, since the fetch answers
        // later through HandleRemoteUpdate.
        LoadSettings();

        RemoteSettings.Updated += HandleRemoteUpdate;
        RemoteSettings.ForceUpdate(); /* fetch configuration and receive callback to HandleRemoteUpdate() */

        // Decided from cached settings only; a remote change shows up on the next start.
        if (UpdOn)
        {
            MessageBoard.SetActive(true);
            if (!UpdOpt)
                IsejimoMyg.SetActive(false);
        }
        else
        {
            MessageBoard.SetActive(false);
        }

        AdsManager.Instance.Initialize(AdsProvider.UnityAds);

        Started = false;
        DeadCanvas.SetActive(false);
        ScoreNumber = 0;
        Death = false;

        for (int i = 1; i < 6; i++) // Used only 5 tiles to save some memory and make it run a little faster
        {
            CreateTheTiles();
        }
    }

    void OnDestroy()
    {
        // Each scene load subscribes a new instance in Start, so a destroyed one lets go of the
        // fetch.
        RemoteSettings.Updated -= HandleRemoteUpdate;
    }

    System.Collections.IEnumerator LoadPlayList(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        LoadPlayList();
    }

    void Greitekzirge()
    {
        // Caps speed at 15; the check runs before the increment, so speed can end slightly above
        // 15 for one step before being set back.
        if (SpeedToTheTop > 15f)
        {
            SpeedToTheTop = 15f;
        }
        else
        {
            SpeedToTheTop += SpeedToTheTopInc;
        }
    }

    public void MessageCanvasExit()
    {
        MessageBoard.SetActive(false);
    }

    void Activatecanvas()
    {
        DeadCanvas.SetActive(true);
    }

    public void StartOver()
    {
        // Statics such as TheCounter survive the reload, which is why the ad count keeps going
        // across runs.
        SceneManager.LoadScene(0);  //Loads up current scene
        TheCounter++;

        // An ad plays once AdInt restarts have passed; resetting to 0 then means the next ad needs
        // AdInt more restarts, e.g. AdInt 2 gives two restarts between ads.
        if (TheCounter >= AdInt && AdOn && AdsManager.Instance.IsVideoAdReady())
        {
            AdsManager.Instance.ShowVideoAd();
            TheCounter = 0;
        }
    }

    void Update()
    {
        InGameScore.text = string.Empty + ScoreNumber;

        if (Death == true)    //If the player misses a tile this shows the final score and the best score
        {
            TheMainUICanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;   //We need this so we cannot touch any other tiles before death canvas activates
            // Runs every frame while dead, so Activatecanvas is queued repeatedly; it only ever
            // turns the canvas on.
            Invoke("Activatecanvas", 1);    //Activates the death canvas to so the player can see the score and replay the game
            CanvasWhilePlaying.SetActive(false);        //Dissapears the ingame score

            if (DeathSoundPlayed == false)     //Plays the sound of you losing and the background music stops
            {
                DeathSoundPlayed = true;
                MuzikosGrotuvas.GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().PlayOneShot(SoundAfterDeath);
            }

            DeadCanvasScore.text = string.Empty + ScoreNumber;    //This text is the ingame score text, cool system, eh?
            if (ScoreNumber > PlayerPrefs.GetInt("best"))   //The later done best score system
            {
                PlayerPrefs.SetInt("best", ScoreNumber);
            }
            DeadCanvasBestScore.text = string.Empty + PlayerPrefs.GetInt("best");  //Pretty obvious what it does
        }

        // Every 2.45 units of camera rise adds one tile above the stack.
        if (Camera.main.transform.position.y > AxisofY) //Basicly makes the tile sprawn algorythm
        {
            AxisofY += 2.45f;
            CreateTheTiles();
        }
        if (Started && SpeedUpStarted == false) //This makes to play the music when you start the game
        {
            SpeedUpStarted = true;
            InvokeRepeating("Greitekzirge", 0f, 3f);    //Starts the algorythm thats creating the speed up of camera each couple of seconds
            // Playback skips the first StartingTimeForSong seconds of the clip.
            MuzikosGrotuvas.GetComponent<AudioSource>().time = StartingTimeForSong;
            MuzikosGrotuvas.GetComponent<AudioSource>().Play();
        }
        if (Started && !Death)  //Moves this object up while the game is running
        {
            transform.Translate(Vector3.up * SpeedToTheTop * Time.deltaTime);
            StartTextWhichDisapears.SetActive(false);   //Dissapears the text that tells you to press to go up
        }
    }

    public void Awake()
    {
        StartCoroutine(LoadPlayList(0));
    }

    void LoadPlayList()
    {
        // A missing index file leaves an empty playlist and the song buttons untouched.
        var file = Resources.Load<TextAsset>(@"Music\List\index");
        playlist = new List<string>();

        if (file == null)
            return;

        if (file != null)
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(file.bytes)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                    playlist.Add(line);
            }
        }

        Randomize(playlist);

        Debug.Log(PlayerPrefs.GetString("prevSong"));

        // The song title is the clip name before " - "; a name without it gives an empty string,
        // which every entry then contains.
        string currentGame = MuzikosGrotuvas.GetComponent<AudioSource>().clip.name.IndexOf(" - ") > 0
            ? MuzikosGrotuvas.GetComponent<AudioSource>().clip.name.Substring(0, MuzikosGrotuvas.GetComponent<AudioSource>().clip.name.IndexOf(" - ")).Trim()
            : string.Empty;

        // If the current song is not in the first five, it replaces a random one, or is added to a
        // shorter list, so it is always listed.
        if (!playlist.Take(5).Any(song => song.Contains(currentGame)))
        {
            if (playlist.Count < 5)
                playlist.Add(MuzikosGrotuvas.GetComponent<AudioSource>().clip.name);
            else
                playlist[UnityEngine.Random.Range(0, 5)] = MuzikosGrotuvas.GetComponent<AudioSource>().clip.name;
        }


        if (GameObject.Find("Playlist"))
            GameObject.Find("Playlist").SetActive(ListOn && playlist.Count > 1);

        if (GameObject.Find("PlaylistUrl"))
            GameObject.Find("PlaylistUrl").SetActive(!string.IsNullOrEmpty(ListUrl));

        for (int i = 0; i < playlist.Count; i++)
        {
            // Buttons M1, M2 and so on show entries by index; the currently playing title is
            // framed with notes.
            string value = (playlist[i].IndexOf(" - ") > 0 ? playlist[i].Substring(0, playlist[i].IndexOf(" - ")).Trim() : string.Empty);
            var m = GameObject.Find("M" + (i + 1));
            if (m)
            {
                m.GetComponentInChildren<Text>().text = value.Contains(currentGame) ? "♪  " + value + "  ♪" : value;
                m.SetActive(true);
            }
        }
    }

    public void ActionPlayListItem()
    {
        GameObject pressedButton = EventSystem.current.currentSelectedGameObject;
        string ButtonPressName = pressedButton.GetComponentInChildren<Text>().text;
        int playonBtn = 0;

        for (int i = 0; i < playlist.Count; i++)
        {
            // The notes added for display are stripped before matching; with no match the first
            // entry is used.
            if (playlist[i].Contains(ButtonPressName.Replace("♪", string.Empty).Trim()))
            {
                playonBtn = i;
                ButtonPressName = playlist[i];
                break;
            }
        }

        PlayerPrefs.SetString("prevSong", ButtonPressName);

        // The clip is looked up in Music/List first, then in Music.
        MuzikosGrotuvas.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>(@"Music\List\" + playlist[playonBtn]) ?? Resources.Load<AudioClip>(@"Music\" + playlist[playonBtn]);

        GameObject.Find("Playlist").SetActive(false);
    }

    public void ActionPlayListRefresh()
    {
        LoadPlayList();
    }

    public void ActionPlayListUrl()
    {
        Application.OpenURL(ListUrl);
    }

    public void Randomize(List<string> list)
    {
        // Range with int arguments excludes the maximum, so i + 1 lets an element stay in place.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            string temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    void LoadSettings()
    {
        AdOn = PlayerPrefs.GetInt("AdOn") == 1 ? true : false;
        // The current value is the default, so before any remote fetch AdInt keeps its default of
        // 0.
        AdInt = PlayerPrefs.GetInt("AdInt", AdInt);

        UpdOn = PlayerPrefs.GetInt("UpdOn") == 1 ? true : false;
        UpdOpt = PlayerPrefs.GetInt("UpdOpt") == 1 ? true : false;
        UpdSource = !string.IsNullOrEmpty(PlayerPrefs.GetString("UpdSource")) ? PlayerPrefs.GetString("UpdSource") : "https://play.google.com";

        // The playlist defaults to on when nothing is cached, unlike the other switches.
        ListOn = PlayerPrefs.GetInt("ListOn", 1) == 1 ? true : false;
        ListUrl = !string.IsNullOrEmpty(PlayerPrefs.GetString("ListUrl")) ? PlayerPrefs.GetString("ListUrl") : string.Empty;

        SpeedToTheTop = PlayerPrefs.GetFloat("SpeedIni", SpeedToTheTop);
        SpeedToTheTopInc = PlayerPrefs.GetFloat("SpeedInc", SpeedToTheTopInc);
    }

    void HandleRemoteUpdate()
    {
        // A run whose speed-up has begun keeps the speed it reached; the fetched one is saved for
        // the next start.
        float reachedSpeed = SpeedToTheTop;

        AdOn = RemoteSettings.GetBool("AdOn", true);
        AdInt = RemoteSettings.GetInt("AdInt", 2);

        UpdOn = RemoteSettings.GetBool("UpdOn", false);
        UpdOpt = RemoteSettings.GetBool("UpdOpt", false);
        UpdSource = RemoteSettings.GetString("UpdSource", "https://play.google.com");

        ListOn = RemoteSettings.GetBool("ListOn", true);
        ListUrl = RemoteSettings.GetString("ListUrl", string.Empty);

        SpeedToTheTop = RemoteSettings.GetFloat("SpeedIni", 7.2f);
        SpeedToTheTopInc = RemoteSettings.GetFloat("SpeedInc", 0.2f);

        // Product name must contain " - ", or Substring gets -1 and throws; the part before it,
        // stripped of spaces and punctuation, keys per-game overrides.
        var name = Application.productName.Substring(0, Application.productName.IndexOf(" - ", StringComparison.Ordinal)).Replace(" ", string.Empty).Replace("!", string.Empty).Replace("?", string.Empty).Replace("&", string.Empty).Replace(".", string.Empty);

        // Per-game "X.name.key" entries override the global values just read.
        AdOn = RemoteSettings.GetBool(String.Format("X.{0}.{1}", name, "AdOn"), AdOn);
        AdInt = RemoteSettings.GetInt(String.Format("X.{0}.{1}", name, "AdInt"), AdInt);

        UpdOn = RemoteSettings.GetBool(String.Format("X.{0}.{1}", name, "UpdOn"), UpdOn);
        UpdOpt = RemoteSettings.GetBool(String.Format("X.{0}.{1}", name, "UpdOpt"), UpdOpt);
        UpdSource = RemoteSettings.GetString(String.Format("X.{0}.{1}", name, "UpdSource"), UpdSource);

        ListOn = RemoteSettings.GetBool(String.Format("X.{0}.{1}", name, "ListOn"), ListOn);
        ListUrl = RemoteSettings.GetString(String.Format("X.{0}.{1}", name, "ListUrl"), ListUrl);

        SpeedToTheTop = RemoteSettings.GetFloat(String.Format("X.{0}.{1}", name, "SpeedIni"), SpeedToTheTop);
        SpeedToTheTopInc = RemoteSettings.GetFloat(String.Format("X.{0}.{1}", name, "SpeedInc"), SpeedToTheTopInc);


        // Saved so the next start has them before the fetch completes.
        PlayerPrefs.SetInt("AdOn", AdOn ? 1 : 0);
        PlayerPrefs.SetInt("AdInt", AdInt);

        PlayerPrefs.SetInt("UpdOn", UpdOn ? 1 : 0);
        PlayerPrefs.SetInt("UpdOpt", UpdOpt ? 1 : 0);
        PlayerPrefs.SetString("UpdSource", UpdSource);

        PlayerPrefs.SetInt("ListOn", ListOn ? 1 : 0);
        PlayerPrefs.SetString("ListUrl", ListUrl);

        PlayerPrefs.SetFloat("SpeedIni", SpeedToTheTop);
        PlayerPrefs.SetFloat("SpeedInc", SpeedToTheTopInc);

        Debug.Log("AdOn: " + AdOn + " | AdInt: " + AdInt + " | SpeedIni: " + SpeedToTheTop + " | SpeedInc: " + SpeedToTheTopInc + " | UpdOn: " + UpdOn + " | UpdOpt: " + UpdOpt + " | ListOn: " + ListOn + " | ListUrl: " + ListUrl);

        // Re-reading from PlayerPrefs keeps the static values and the saved values the same.
        LoadSettings();
        if (SpeedUpStarted)
            SpeedToTheTop = reachedSpeed;
    }
}
