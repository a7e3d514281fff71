/*
 * Runs the title menu on Unity's immediate-mode GUI: each OnGUI pass draws a fade overlay and
 * title, then whichever screens a set of boolean flags selects, and clicks flip those flags for
 * later passes. Awake seeds PlayerPrefs on a first run and applies the stored settings, which
 * SavePlayerPrefs writes back whenever a settings page closes. Start shows a random background
 * preset and creates one network loader; SetLevelPreset swaps presets locally or as an RPC from
 * the host. Network callbacks set the connecting and error flags and post chat lines, while Update
 * keeps the FPS average shown on the video page.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
using Regex = System.Text.RegularExpressions.Regex;

/// <summary>
/// The networkView.RPC calls need a NetworkView on the same GameObject. A NetworkMainMenuChat
/// component is also looked up there by its type name and cast, so both must be attached for the
/// network callbacks and the host's level button to work.
/// </summary>
[Serializable]
public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// MyMainMiniStyle draws the FPS readout on the video page, MyFooterStyle the footer button,
    /// MyMainTitleStyle the two title lines and MyServerListStyle each host row. MyScrollBarStyle
    /// is a whole GUISkin that is installed as GUI.skin early in every OnGUI pass, so it styles
    /// every other control the menu draws.
    /// </summary>
    public GUIStyle MyMainMiniStyle;
    public GUIStyle MyFooterStyle;
    public GUIStyle MyMainTitleStyle;
    public GUIStyle MyServerListStyle;
    public GUISkin MyScrollBarStyle;
    /// <summary>
    /// The texture is stretched over the whole screen on each OnGUI pass, with alpha as its
    /// opacity. fadeSpeed is the change in alpha per second, so at 0.25 a full fade from 1 to 0
    /// takes about 4 s when OnGUI runs once per frame, and less when it runs more often.
    /// </summary>
    public Texture2D fadeOutTexture;
    public float fadeSpeed = 0.25f;

    /// <summary>
    /// Alpha starts at 1, so the first frames are fully covered by the overlay. With fadeDir at -1,
    /// alpha then falls toward 0 and the menu shows through; a fadeDir of 1 raises it back toward 1
    /// and covers the screen again.
    /// </summary>
    [NonSerialized]
    public float alpha = 1f;
    [NonSerialized]
    public int fadeDir = -1;
    /// <summary>
    /// Used as GUI.depth only while the overlay texture is drawn; OnGUI sets GUI.depth back to 0
    /// straight afterwards for the rest of the menu.
    /// </summary>
    [NonSerialized]
    public int drawDepth = -1000;
    /// <summary>
    /// Index into both MyLevelName and MyLevelPresets. It selects the background scenery, the scene
    /// that single player loads, the best time shown, and the level the host announces to clients.
    /// </summary>
    private int ActualLevelChoice = 0;
    /// <summary>
    /// Names are paired with MyLevelPresets by index. With the spaces removed, so that "Unusual
    /// Downtown" becomes "UnusualDowntown", a name is both the scene that is loaded and the prefix
    /// of its best-time key in PlayerPrefs.
    /// </summary>
    private string[] MyLevelName =
    {
        "Unusual Downtown",
        "Blast Tendency",
        "Elevated Highground",
        "Wanderer Hideout"
    };
    /// <summary>
    /// Default key bindings by KeyCode name for the ten rebind slots, from slot 0 ("W") to slot 9
    /// ("F1"). Because the array is static, every MainMenu instance shares it. SetPlayerPrefs
    /// replaces it with the stored list, and onKeyDown changes one slot at a time.
    /// </summary>
    [NonSerialized]
    public static string[] LockInputArray =
    {
        "W",
        "S",
        "A",
        "D",
        "LeftShift",
        "Space",
        "R",
        "Escape",
        "T",
        "F1"
    };

    /// <summary>
    /// Background scenery objects, of which SetLevelPreset leaves one active. Presets are hidden by
    /// a search for the LevelPreset tag, so a preset without that tag would stay visible after
    /// another one is chosen.
    /// </summary>
    public GameObject[] MyLevelPresets;
    /// <summary>
    /// Assigned in Start to the single network loader instance; the host's start button uses its
    /// NetworkManager component to load the chosen level for everyone.
    /// </summary>
    public GameObject NetworkLoader;
    /// <summary>
    /// Index of the current language in Languages.LocalizedStrings. It is loaded from and saved to
    /// the Language key, and the game options page toggles it between 1 and 2.
    /// </summary>
    [NonSerialized]
    public static int language = 2;
    // SINGLE
    private bool AreSinglePlayerOpen = false;
    // MULTI
    private bool AreHosting = false;
    /// <summary>
    /// Opens the multiplayer page. AreHosting, AreServerList and AreAdvancedConnection each replace
    /// its button list with a subpage. ArePlayerOptions draws the nickname editor whenever it is
    /// set, including from the connected-peer section, where AreMultiPlayerOpen may already be
    /// false.
    /// </summary>
    private bool AreMultiPlayerOpen = false;
    private bool AreWeInALobby = false;
    private bool AreAdvancedConnection = false;
    private bool AreServerList = false;
    private bool ArePlayerOptions = false;
    private Vector2 MultiplayerscrollPosition = Vector2.zero;
    /// <summary>
    /// Both the host page and the join page edit these same fields, so a port or password typed on
    /// one page is already filled in on the other. The 11100 default is used for both hosting and
    /// joining.
    /// </summary>
    private string tempPortToUse = "11100";
    private string tempIPToUse = "127.0.0.1";
    private string tempPasswordToUse = string.Empty;
    /// <summary>
    /// PlayerNickName is the committed name that SavePlayerPrefs stores. TempPlayerName is the copy
    /// held by the edit box, and it is copied into PlayerNickName only when the player options page
    /// is left.
    /// </summary>
    [NonSerialized]
    public string PlayerNickName = string.Empty;
    private string TempPlayerName = string.Empty;
    // OPTIONS
    private bool AreOptionsOpen = false;
    // OPTIONS - SOUS-MENUS
    private bool AreVideoOptionsOpen = false;
    /// <summary>
    /// ResetOptionsMenu clears all of these submenu flags together. The four main sections are
    /// video, audio, game and input. The resolution, effect and advanced-input flags open nested
    /// pages inside the video and input sections.
    /// </summary>
    private bool AreAudioOptionsOpen = false;
    private bool AreGameOptionsOpen = false;
    private bool AreInputOptionsOpen = false;
    private bool AreServerOptionsOpen = false;
    private bool AreResolutionsOptionsOpen = false;
    private bool AreEffectOptionsOpen = false;
    private bool AreAdvancedInputOptionsOpen = false;
    // OPTIONS - VOLUME
    [NonSerialized]
    public float hAudioVolumeSlider = 0.25f;
    // OPTIONS - FIELD OF VIEW
    [NonSerialized]
    public int hFieldOVSlider = 80;
    // OPTIONS - SENSITIVITY
    [NonSerialized]
    public int hXSens = 2;
    /// <summary>
    /// Mouse sensitivities are stored under SensX and SensY as whole numbers. The sliders on the
    /// input page keep them between 1 and 10.
    /// </summary>
    [NonSerialized]
    public int hYSens = 2;
    // OPTIONS - INPUTS
    private bool AreWeWaitingForInput = false;
    /// <summary>
    /// Button labels for the ten rebind slots. They are kept apart from LockInputArray because a
    /// slot being captured shows a waiting notice while its binding stays the same. The array is
    /// only ever assigned from preferences, so Awake must run SetPlayerPrefs before the rebind page
    /// is drawn.
    /// </summary>
    private string[] StringInput;
    /// <summary>
    /// The slot that the next captured key is written to. It stays -1 until one of the rebind
    /// buttons is pressed.
    /// </summary>
    private int LockInputIndex = -1;
    // EXTRAS
    private bool AreExtrasOpen = false;
    /// <summary>
    /// An open credits screen hides the root menu; leaving it reopens the extras list.
    /// </summary>
    private bool AreCreditsOpen = false;
    // Menu Multijoueurs (Menus Multi Networking)
    private bool NW_Connecting = false;
    /// <summary>
    /// NW_Connecting, NW_ConnectError and NW_DisconnectedFromServer are raised by connection
    /// attempts and the network callbacks, and each is cleared by its own button. While any of them
    /// is set, the root menu stays hidden. NW_ConnectErrorString holds the error name shown beside
    /// the notice.
    /// </summary>
    private bool NW_ConnectError = false;
    private string NW_ConnectErrorString;
    private bool NW_DisconnectedFromServer = false;
    /// <summary>
    /// Prefab that Start clones once. Unity names a copy of an object called NetworkLevelLoader
    /// "NetworkLevelLoader(Clone)", and the Find calls search for exactly that name.
    /// </summary>
    public Transform NW_Manager;
    // ----------------------------
    private string AntiAliasingString;
    /// <summary>
    /// Cached localized labels for the video page. The matching Set…String method rebuilds each
    /// one, once in Awake and again each time its setting is toggled.
    /// </summary>
    private string VSyncString;
    private string FullScreenString;
    private string MotionBlurString;
    /// <summary>
    /// FPS averaging state: accum sums the per-frame rates, frames counts them, and timeleft counts
    /// down from updateInterval until fpstext is refreshed.
    /// </summary>
    private float accum = 0f;
    private int frames = 0;
    private float timeleft;
    private string fpstext = "0";
    private float updateInterval = 0.5f;
    /// <summary>
    /// Six visual-effect switches that are flipped on the effects page and stored as
    /// VisualEffectPrefs. SetPlayerPrefs replaces these defaults only when the stored array also
    /// has six entries.
    /// </summary>
    private bool[] LocalEffectArray =
    {
        false,
        false,
        true,
        true,
        true,
        true
    };
    /// <summary>
    /// The server list scroll view and the resolution list both use this one scroll position, so a
    /// scroll offset left in one carries over when the other opens.
    /// </summary>
    private Vector2 scrollPosition = Vector2.zero;
    /// <summary>
    /// -1 means no resolution has been picked. Indexes 0 to 7 follow SelResolutionString and match
    /// the branches of SetResAccordingToSel.
    /// </summary>
    private int SelResolutionInt = -1;
    private string[] SelResolutionString =
    {
        "- 1920x1200",
        "- 1920x1080",
        "- 1600x900",
        "- 1440x900",
        "- 1366x768",
        "- 1280x800",
        "- 1280x720",
        "- 1024x768"
    };

    /// <summary>
    /// Awake runs before Start and before any OnGUI pass, so language, StringInput and the cached
    /// labels all exist before the first menu is drawn.
    /// </summary>
    public virtual void Awake()
    {
        // Random.Range with int arguments excludes the maximum, so the default nickname runs from
        // "Runner0" to "Runner9998"; it is replaced by the saved nickname when preferences exist.
        PlayerNickName = RuntimeServices.op_Addition("Runner", Mathf.Round(UnityEngine.Random.Range(0, 9999)));
        // ResX serves as the marker that preferences were saved before; on the first run the
        // current engine settings are written first so that SetPlayerPrefs never reads missing
        // keys as zeros.
        if(PlayerPrefs.HasKey("ResX"))
        {
            SetPlayerPrefs();
        }
        else
        {
            SavePlayerPrefs(); // ON OUBLIE PAS DE SAVE !
            SetPlayerPrefs();
        }

        // The display strings depend on both the language and the quality settings, so they are
        // built only after SetPlayerPrefs has applied the saved values.
        SetAntialiasingString();
        SetVSyncString();
        SetFullscreenString();
        SetMotionBlurString();
        // The nickname edit box starts from the name loaded above, so Awake must finish loading
        // before this copy is taken.
        TempPlayerName = PlayerNickName;
    }

    /// <summary>
    /// Start runs after Awake has applied preferences, so the level preset is chosen and the fade
    /// begins with every setting already loaded.
    /// </summary>
    public virtual void Start()
    {
        // Because timeleft starts at the full interval, the first FPS figure appears about half a
        // second after the menu opens.
        timeleft = updateInterval;

        // The int overload of Random.Range excludes the upper bound, so the result is always a
        // valid preset index; Mathf.Round has nothing to change here.
        float tempLevelPresetInt = Mathf.Round(UnityEngine.Random.Range(0, MyLevelPresets.Length));
        // SetLevelPreset also sets alpha to 1, so the menu opens fully covered and then fades in
        // over the randomly chosen preset.
        SetLevelPreset((int)tempLevelPresetInt);
        ActualLevelChoice = (int)tempLevelPresetInt;

        fadeIn();

        // The network loader is looked up by its clone name, so only one instance is created even
        // after the menu scene is reloaded.
        if(GameObject.Find("NetworkLevelLoader(Clone)") == null)
            Object.Instantiate(NW_Manager, new Vector3(0, 0, 0), Quaternion.identity);
        // The lookup comes after the possible Instantiate, so it also finds the copy created just
        // above.
        NetworkLoader = GameObject.Find("NetworkLevelLoader(Clone)");
    }

    public virtual void Update()
    {
        if(Input.GetKeyDown(KeyCode.F10))
        {
            // F10 wipes every saved preference and quits, so the next start follows the first-run
            // path in Awake.
            PlayerPrefs.DeleteAll();
            Application.Quit();
        }

        // Each frame, timeleft is reduced by the real frame time while accum and frames collect
        // one sample each. When timeleft reaches zero, the average is stored and all three
        // counters start over.
        timeleft -= Time.deltaTime;
        // This sums instantaneous frame rates scaled by timeScale; dividing by the frame count
        // gives the average over about 0.5 s, e.g. 30 frames at 0.0167 s each give "59.88".
        accum += Time.timeScale / Time.deltaTime;
        frames++;
        if(timeleft <= 0)
        {
            fpstext = (accum / frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0f;
            frames = 0;
        }
    }

    //////////////
    // NETWORKING
    public virtual void OnServerInitialized()
    {
        ((NetworkMainMenuChat)GetComponent("NetworkMainMenuChat")).ApplyGlobalChatText((string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {3}), string.Empty, new object[] {1}), typeof(string)));
    }

    /// <summary>
    /// The RPC is sent only to the player who just joined, so a new client takes over the host's
    /// current preset.
    /// </summary>
    public virtual void OnPlayerConnected(NetworkPlayer player)
    {
        // Synchronising level
        networkView.RPC("SetLevelPreset", player, ActualLevelChoice);
    }

    /// <summary>
    /// Only the server sends the leave notice. It goes through the chat component's NetworkView to
    /// every peer, the server included.
    /// </summary>
    public virtual void OnPlayerDisconnected(NetworkPlayer player)
    {
        if(Network.isServer)
            GetComponent("NetworkMainMenuChat").networkView.RPC("PlayerDisconnected", RPCMode.All);
    }

    /// <summary>
    /// Called on a client once its connection is accepted. Clearing NW_Connecting removes the
    /// waiting screen.
    /// </summary>
    public virtual void OnConnectedToServer()
    {
        Debug.Log("== THE PLAYER IS CONNECTED! ==");
        NW_Connecting = false;

        // Update Chat
        ((NetworkMainMenuChat)GetComponent("NetworkMainMenuChat")).ApplyGlobalChatText((string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {3}), string.Empty, new object[] {1}), typeof(string)));
        // The name announced is the one stored in PlayerPrefs rather than the edit box, so an edit
        // that has not been committed on the player options page is not sent.
        GetComponent("NetworkMainMenuChat").networkView.RPC("TellEveryoneMyName", RPCMode.All, PlayerPrefs.GetString("Nickname"));
    }

    /// <summary>
    /// Only a lost connection raises the notice screen; a disconnect the player asked for is just
    /// logged.
    /// </summary>
    public virtual void OnDisconnectedFromServer(NetworkDisconnection info)
    {
        if(info == NetworkDisconnection.LostConnection)
        {
            Debug.Log("WE LOST CONNECTION");
            NW_DisconnectedFromServer = true;
        }
        else
        {
            Debug.Log("PLAYER SUCCESFULLY DISCONNECTED");
        }
    }

    /// <summary>
    /// Clearing NW_Connecting and raising NW_ConnectError replaces the connecting screen with the
    /// error screen. The error screen stays until its button is pressed.
    /// </summary>
    public virtual void OnFailedToConnect(NetworkConnectionError error)
    {
        NW_Connecting = false;
        Debug.Log(RuntimeServices.op_Addition("COULDN'T CONNECT! ERROR : ", error));
        NW_ConnectError = true;
        NW_ConnectErrorString = error.ToString();
    }

    // END NETWORKING
    /////////////////
    public virtual void fadeIn()
    {
        fadeDir = -1;
    }

    /// <summary>
    /// Makes alpha rise toward 1 on each OnGUI pass, so the overlay covers the screen.
    /// </summary>
    public virtual void fadeOut()
    {
        fadeDir = 1;
    }

    /// <summary>
    /// Turns a switch into 0 or 1 so it can pick entry 0 or 1 of table 4 in the localized strings.
    /// For example, false picks entry 0.
    /// </summary>
    public virtual int DumbBoolToInt(bool Mybool)
    {
        return Mybool == true ? 1 : 0;
    }

    /// <summary>
    /// Called directly by the menu and also as an RPC from the host: to a single new player in
    /// OnPlayerConnected, and buffered to all other peers when the host cycles the level.
    /// </summary>
    [RPC]
    public virtual void SetLevelPreset(int preset)
    {   // Synchronising level
        // An index from an RPC is checked against both arrays, because level names and presets are
        // kept in separate lists that might differ in length.
        if(preset < 0 || preset >= MyLevelPresets.Length || preset >= MyLevelName.Length)
            return;

        // Every preset tagged LevelPreset is hidden first, so exactly one preset is active once
        // the chosen one is shown.
        foreach(GameObject go in GameObject.FindGameObjectsWithTag("LevelPreset"))
        {
            // SetActive(false) removes a preset from later FindGameObjectsWithTag results, which
            // only return active objects. Only the preset shown last can therefore still be found
            // here.
            go.SetActive(false);
        }

        // Alpha is set back to 1 so the fade texture covers the switch and then fades out again.
        alpha = 1;
        fadeIn();
        MyLevelPresets[preset].SetActive(true);
        // Setting the choice here keeps clients in step: after an RPC, the level label and the
        // single-player scene name follow the host.
        ActualLevelChoice = preset;
    }

    /// <summary>
    /// Reads each key that SavePlayerPrefs writes. Resolution and quality are applied to the engine
    /// straight away; the other values only fill fields that the menu pages read and edit.
    /// </summary>
    public virtual void SetPlayerPrefs()
    {
        // The language read here is used by every later label lookup. Awake therefore builds its
        // cached strings only after this call.
        language = PlayerPrefs.GetInt("Language");
        PlayerNickName = PlayerPrefs.GetString("Nickname");
        Screen.SetResolution(PlayerPrefs.GetInt("ResX"), PlayerPrefs.GetInt("ResY"), PlayerPrefsX.GetBool("ResFullscreen"));
        // A stored effect array is used only when its length matches the local one; a list with
        // missing or extra entries keeps the defaults.
        if(PlayerPrefsX.GetBoolArray("VisualEffectPrefs").Length == LocalEffectArray.Length)
            LocalEffectArray = PlayerPrefsX.GetBoolArray("VisualEffectPrefs");

        // Only 0, 2, 4 and 8 get a label from SetAntialiasingString and a next step from the cycle
        // button on the video page.
        QualitySettings.antiAliasing = PlayerPrefs.GetInt("AntiAliasing");
        QualitySettings.vSyncCount = PlayerPrefs.GetInt("Vsync");
        hAudioVolumeSlider = PlayerPrefs.GetFloat("MainVolume");
        hFieldOVSlider = PlayerPrefs.GetInt("FOView");
        hXSens = PlayerPrefs.GetInt("SensX");
        hYSens = PlayerPrefs.GetInt("SensY");
        // The key array is replaced whole from preferences; the rebind screen indexes it and
        // StringInput from 0 to 9, so a stored list shorter than ten entries would not fit.
        LockInputArray = PlayerPrefsX.GetStringArray("InputArray");
        // Both arrays are read from the same key by separate calls, so later edits to one do not
        // show in the other.
        StringInput = PlayerPrefsX.GetStringArray("InputArray");
    }

    /// <summary>
    /// Resolution, fullscreen, anti-aliasing and VSync are read back from the engine, so the stored
    /// values are the ones actually in use, not a choice still waiting in the menu.
    /// </summary>
    public virtual void SavePlayerPrefs()
    {
        PlayerPrefs.SetString("Nickname", PlayerNickName);
        PlayerPrefs.SetInt("Language", language);
        PlayerPrefs.SetInt("ResX", Screen.width);
        PlayerPrefs.SetInt("ResY", Screen.height);
        PlayerPrefsX.SetBool("ResFullscreen", Screen.fullScreen);
        PlayerPrefs.SetInt("AntiAliasing", QualitySettings.antiAliasing);
        PlayerPrefs.SetInt("Vsync", QualitySettings.vSyncCount);
        // The effect switches are stored as a whole array; SetPlayerPrefs checks its length when
        // it reads it back.
        PlayerPrefsX.SetBoolArray("VisualEffectPrefs", LocalEffectArray);
        PlayerPrefs.SetFloat("MainVolume", hAudioVolumeSlider);

        // A field of view of 0 is stored as 80 so that an unset value does not persist.
        if(hFieldOVSlider == 0)
            PlayerPrefs.SetInt("FOView", 80);
        else
            PlayerPrefs.SetInt("FOView", Mathf.RoundToInt(hFieldOVSlider));

        PlayerPrefs.SetInt("SensX", hXSens);
        PlayerPrefs.SetInt("SensY", hYSens);
        // The static key array is stored whole. onKeyDown also writes this key each time it
        // accepts a binding, so a rebind is kept even before any options page saves.
        PlayerPrefsX.SetStringArray("InputArray", LockInputArray);
        // Saving writes every setting, so any submenu's "back" action also stores unrelated values
        // such as the current resolution.
        PlayerPrefs.Save();
    }

    public virtual string SimpleTimeConverter(float mytime)
    {
        // Minutes, seconds and milliseconds from seconds: 125.678 gives "02:05:678". Minutes are
        // not capped at 59 and can take more than two digits.
        int minutes = (int)(mytime / 60);
        int seconds = (int)(mytime % 60);
        int milliseconds = (int)(mytime * 1000 % 1000);
        return string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, milliseconds);
    }

    /// <summary>
    /// Closes every options submenu but leaves AreOptionsOpen set. Reopening video or input
    /// therefore starts on its first page rather than on a nested page left open earlier.
    /// </summary>
    public virtual void ResetOptionsMenu()
    {
        AreVideoOptionsOpen = false;
        AreAudioOptionsOpen = false;
        AreGameOptionsOpen = false;
        AreInputOptionsOpen = false;
        AreServerOptionsOpen = false;
        AreResolutionsOptionsOpen = false;
        AreEffectOptionsOpen = false;
        AreAdvancedInputOptionsOpen = false;
    }

    /// <summary>
    /// Picks the anti-aliasing label from table 2 of the current language. A value of 0 shares
    /// entry 6 with VSync off and windowed mode.
    /// </summary>
    public virtual void SetAntialiasingString()
    {
        int antiAliasing = QualitySettings.antiAliasing;

        // Any antiAliasing value other than 0, 2, 4 or 8 leaves the previous string unchanged.
        if(antiAliasing == 0)
            AntiAliasingString = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {6}), typeof(string));
        else if(antiAliasing == 2)
            AntiAliasingString = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {11}), typeof(string));
        else if(antiAliasing == 4)
            AntiAliasingString = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {12}), typeof(string));
        else if(antiAliasing == 8)
            AntiAliasingString = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {13}), typeof(string));

    }

    /// <summary>
    /// Maps vSyncCount 0, 1 and 2 to entries 6, 14 and 15 of table 2. Any other count keeps the
    /// previous VSyncString.
    /// </summary>
    public virtual void SetVSyncString()
    {
        int vSyncCount = QualitySettings.vSyncCount;

        if(vSyncCount == 0)
            VSyncString = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {6}), typeof(string));
        else if(vSyncCount == 1)
            VSyncString = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {14}), typeof(string));
        else if(vSyncCount == 2)
            VSyncString = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {15}), typeof(string));
    }

    /// <summary>
    /// Chooses entry 5 of table 2 for fullscreen and entry 6 for windowed mode, depending on
    /// Screen.fullScreen when it is called.
    /// </summary>
    public virtual void SetFullscreenString()
    {
        if(Screen.fullScreen == true)
            FullScreenString = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {5}), typeof(string));
        else
            FullScreenString = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {6}), typeof(string));
    }

    public virtual void SetMotionBlurString()
    {
    }

    /// <summary>
    /// Indexes 0 to 7 follow the order of SelResolutionString; -1, which means no selection, does
    /// nothing.
    /// </summary>
    public virtual void SetResAccordingToSel()
    {
        int selection = SelResolutionInt;

        // Every branch passes the current Screen.fullScreen, so picking a size never switches
        // between windowed and fullscreen mode.
        if(selection == 0)
        {
            Screen.SetResolution(1920, 1200, Screen.fullScreen);
        }
        else if(selection == 1)
        {
            Screen.SetResolution(1920, 1080, Screen.fullScreen);
        }
        else if(selection == 2)
        {
            Screen.SetResolution(1600, 900, Screen.fullScreen);
        }
        else if(selection == 3)
        {
            Screen.SetResolution(1440, 900, Screen.fullScreen);
        }
        else if(selection == 4)
        {
            Screen.SetResolution(1366, 768, Screen.fullScreen);
        }
        else if(selection == 5)
        {
            Screen.SetResolution(1280, 800, Screen.fullScreen);
        }
        else if(selection == 6)
        {
            Screen.SetResolution(1280, 720, Screen.fullScreen);
        }
        else if(selection == 7)
        {
            Screen.SetResolution(1024, 768, Screen.fullScreen);
        }
    }

    /// <summary>
    /// OnGUI calls this with the KeyCode of a captured key press. Its enum name, such as
    /// "LeftShift", has the same form as the entries of LockInputArray, so the two can be compared
    /// as strings.
    /// </summary>
    public virtual void onKeyDown(object incomingKey)
    {
        var text = incomingKey.ToString();
        // Every bound key is checked for clashes.
        for(int i = 0; i < LockInputArray.Length; i++)
        {
            // The slot being rebound is checked as well, so pressing the key it already has is
            // refused just like a clash with another action.
            if(text == LockInputArray[i])
            {
                // A key already used by another action is refused: the slot shows a localized
                // notice and waiting for input stays on, so the player can press another key.
                StringInput[LockInputIndex] = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {37}), typeof(string));
                return;
            }
        }

        // LockInputIndex is set by the rebind buttons before AreWeWaitingForInput is raised; with its
        // initial value of -1 this index would be out of range, so onKeyDown must only run after a
        // button has chosen a slot.
        LockInputArray[LockInputIndex] = text;
        // The array is written to preferences and read straight back, so LockInputArray and
        // StringInput both hold what was stored rather than sharing one array.
        PlayerPrefsX.SetStringArray("InputArray", LockInputArray);
        LockInputArray = PlayerPrefsX.GetStringArray("InputArray");
        StringInput = PlayerPrefsX.GetStringArray("InputArray");
        // Only an accepted key clears the flag. Clearing it ends the capture and lets the rebind
        // buttons be pressed again.
        AreWeWaitingForInput = false;
    }

    /// <summary>
    /// Immediate-mode drawing: each pass draws the overlay, footer and title, then tests a series
    /// of separate if blocks, each of which draws one screen chosen by the flags. Button clicks
    /// change those flags, and the change shows on the next pass.
    /// </summary>
    public virtual void OnGUI()
    {
        // The fade runs inside OnGUI, which can be called several times per frame, so it moves
        // faster than fadeSpeed alone would suggest; Clamp01 keeps alpha within 0 to 1.
        alpha += fadeDir * fadeSpeed * Time.deltaTime;
        alpha = Mathf.Clamp01(alpha);

        // Only the alpha channel of GUI.color changes, so the overlay is tinted with the current
        // colour and faded by alpha.
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);

        // Opacity is set back to 1 after the overlay so the menu drawn later stays fully visible.
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);

        GUI.depth = 0;

        // The skin is installed on every pass, so every control drawn after this point uses its
        // styles, unless a call passes its own style.
        GUI.skin = MyScrollBarStyle;

        // The footer group sits 30 px above the bottom edge and spans the full width, so the
        // footer stays pinned to the bottom at any resolution.
        GUI.BeginGroup(new Rect(10, Screen.height - 30, Screen.width, 40));

        // Clicking the footer passes its address to Application.OpenURL, which opens it outside
        // the game; the menu state does not change.
        if(GUILayout.Button("v1.2 Beta. A moody afternoon. | britetor.eu", MyFooterStyle))
            Application.OpenURL("http://britetor.eu/");

        GUI.EndGroup();

        // Everything below is laid out inside one group that starts 50 px from the left. The
        // GUI.EndGroup at the very end of OnGUI closes it, so the two calls must stay paired.
        GUI.BeginGroup(new Rect(50, 0, Screen.width, Screen.height));

        // Every localized lookup reads LocalizedStrings[language], then a table, then an entry.
        // Here the title joins a fixed name with entry 0 of table 0.
        GUILayout.Label(RuntimeServices.op_Addition("SinaRun 2 | ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {0})), MyMainTitleStyle, GUILayout.Height(25));
        GUILayout.Label("—————————————", MyMainTitleStyle, GUILayout.Height(35));

        // The root menu appears only when no submenu, connection, error or credits screen is open
        // and the peer is disconnected.
        if(!AreOptionsOpen && !AreSinglePlayerOpen && !AreMultiPlayerOpen && Network.peerType == NetworkPeerType.Disconnected && !NW_Connecting && !NW_ConnectError && !NW_DisconnectedFromServer && !AreCreditsOpen)
        {
            // Each top-level choice opens its page and folds the extras list, so the list is
            // closed again when the player comes back.
            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {1}))))
            {
                AreSinglePlayerOpen = true;
                AreExtrasOpen = false;
            }

            if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {2})), " (WIP)")))
            {
                AreMultiPlayerOpen = true;
                AreExtrasOpen = false;
            }

            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {3}))))
            {
                AreOptionsOpen = true;
                AreExtrasOpen = false;
            }

            // Extras only folds or unfolds the two entries below it, without leaving the root
            // menu.
            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {4}))))
                AreExtrasOpen = !AreExtrasOpen;

            if(AreExtrasOpen)
            {
                GUI.enabled = false;
                if(GUILayout.Button(RuntimeServices.op_Addition("   - ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {39}))))
                    print("Soon!");
                GUI.enabled = true;

                if(GUILayout.Button(RuntimeServices.op_Addition("   - ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {40}))))
                {
                    // The credits always show preset 0.
                    if(ActualLevelChoice != 0)
                        SetLevelPreset(0);
                    // Opening the credits raises a flag that hides the root menu, so the credits
                    // screen is drawn on its own.
                    AreCreditsOpen = true;
                    AreExtrasOpen = false;
                }
            }

            // The && short-circuits, so in the editor or a web player the quit button is not drawn
            // at all, rather than drawn and ignored.
            if(!Application.isEditor && !Application.isWebPlayer && GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {5}))))
                Application.Quit();
        }

        if(AreSinglePlayerOpen == true)
        {
            // The scene name is the level name with runs of spaces removed; for example, "Blast
            // Tendency" becomes "BlastTendency" before Application.LoadLevel loads it.
            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {9}))))
                Application.LoadLevel(Regex.Replace(MyLevelName[ActualLevelChoice], @"( )+", ""));

            GUI.BeginGroup(new Rect(0, 0, 1000, 1000));
            GUILayout.BeginHorizontal();
            GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {7})), " : "));
            GUILayout.Space(10);

            if(GUILayout.Button(MyLevelName[ActualLevelChoice]))
            {
                // Cycling wraps from the last level back to index 0.
                ActualLevelChoice = ActualLevelChoice + 1;
                if(ActualLevelChoice == MyLevelName.Length)
                    ActualLevelChoice = 0;
                // SetLevelPreset also resets the fade, so the new background appears covered and
                // fades in.
                SetLevelPreset(ActualLevelChoice);
            }

            // The counter is one-based: index 0 of four levels shows " [1/4]", and index 3 shows "
            // [4/4]".
            GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(" [", ActualLevelChoice + 1), "/"), MyLevelName.Length), "]"));
            GUILayout.EndHorizontal();
            GUI.EndGroup();

            // The best time is stored under the space-free level name followed by "Time"; a
            // missing key reads 0 and shows "00:00:000".
            GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("   - ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {22})), " : "), SimpleTimeConverter(PlayerPrefs.GetFloat(RuntimeServices.op_Addition(Regex.Replace(MyLevelName[ActualLevelChoice], @"( )+", ""), "Time")))));
            // The entries shown come from Languages.MapRecords for the current level, field 2 here
            // and field 3 on the next line, each used as an entry index into table 0.
            GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("   - ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {32})), " : "), RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {Languages.MapRecords[ActualLevelChoice][2]})));
            GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("   - ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {33})), " : "), RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {Languages.MapRecords[ActualLevelChoice][3]})));

            GUI.enabled = false;
            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {8}))))
                AreSinglePlayerOpen = false;
            GUI.enabled = true;

            // Leaving single player returns to the root menu, because AreSinglePlayerOpen is one
            // of the flags that hide it.
            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {6}))))
                AreSinglePlayerOpen = false;
        }

        // Shown while a join is pending. NW_Connecting is cleared by OnConnectedToServer, by
        // OnFailedToConnect or by this cancel button.
        if(NW_Connecting == true)
        {
            GUILayout.Label(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {35})));
            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {43}))))
            {
                // Network.Disconnect abandons the pending attempt. Clearing the flag first removes
                // the waiting screen on the next pass.
                NW_Connecting = false;
                Network.Disconnect();
                Debug.Log("SUCCESFULLY DISCONNECTED");
            }
        }

        // Shows the error name saved by OnFailedToConnect until the player acknowledges it, after
        // which the root menu can return.
        if(NW_ConnectError == true)
        {
            GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {36})), " : "), NW_ConnectErrorString));
            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {6}))))
                NW_ConnectError = false;
        }

        // Raised by OnDisconnectedFromServer only for a lost connection. Its button just clears
        // the flag so the root menu is drawn again.
        if(NW_DisconnectedFromServer == true)
        {
            GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {36})), " : "), RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {37})));
            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {6}))))
                NW_DisconnectedFromServer = false;
        }

        // The multiplayer button list appears only while no subpage is open; each button raises
        // one subpage flag, which hides the list.
        if(AreMultiPlayerOpen == true && AreServerList == false && AreAdvancedConnection == false && ArePlayerOptions == false && AreHosting == false)
        {
            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {10}))))
                AreHosting = true;

            GUI.enabled = false;
            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {11}))))
            {
                MasterServer.RequestHostList("SinaRun2");
                AreServerList = true;
            }
            GUI.enabled = true;

            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {12}))))
                AreAdvancedConnection = true;

            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {13}))))
                ArePlayerOptions = true;

            // Closing multiplayer clears only AreMultiPlayerOpen; the subpage flags are already
            // false whenever this list is visible.
            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
                AreMultiPlayerOpen = false;
        }

        if(AreMultiPlayerOpen == true && AreHosting == true)
        {
            // Non-digit characters are removed every frame; an empty or too long port leaves the
            // button without effect.
            tempPortToUse = Regex.Replace(tempPortToUse, @"[^0-9]", "");

            // The Button call comes first in the &&, so the button is drawn on every pass, and
            // TryParse runs only when it is clicked. For example, "11100" gives port 11100.
            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {20}))) && int.TryParse(tempPortToUse, out int port))
            {
                // The password is set before InitializeServer, so clients that connect to this
                // server must supply the same value.
                Network.incomingPassword = tempPasswordToUse;
                Network.InitializeSecurity();
                // NAT punchthrough is requested only when the machine has no public address.
                Network.InitializeServer(32, port, !Network.HavePublicAddress());

                // Once the server is running, Network.peerType is no longer Disconnected, so the
                // connected section below draws the host controls instead of these pages.
                AreHosting = false;
                AreMultiPlayerOpen = false;
            }

            GUI.BeginGroup(new Rect(0, 0, 1000, 1000));
            GUILayout.BeginHorizontal();
            GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {16})), " : "));
            // The TextField limits the port to five characters, and the password field below to
            // 32.
            tempPortToUse = GUILayout.TextField(tempPortToUse, 5, GUILayout.MinWidth(115));
            GUILayout.EndHorizontal();
            GUI.EndGroup();

            GUI.BeginGroup(new Rect(0, 0, 1000, 1000));
            GUILayout.BeginHorizontal();
            GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {17})), " : "));
            tempPasswordToUse = GUILayout.TextField(tempPasswordToUse, 32, GUILayout.MinWidth(275));
            GUILayout.EndHorizontal();
            GUI.EndGroup();

            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
                AreHosting = false;
        }

        // The connected section replaces the root menu, which needs a disconnected peer, for both
        // host and client. It is hidden while player options or the options page are open.
        if(Network.peerType != NetworkPeerType.Disconnected)
        {
            if(Network.isServer && ArePlayerOptions == false && AreOptionsOpen == false)
            {
                // Only the host starts the match. It uses the NetworkManager component of the
                // loader found in Start and passes the same space-free scene name that single
                // player uses.
                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {21}))))
                    ((NetworkManager)NetworkLoader.GetComponent("NetworkManager")).SimpleLevelLoad(Regex.Replace(MyLevelName[ActualLevelChoice], @"( )+", ""));

                GUI.BeginGroup(new Rect(0, 0, 1000, 1000));
                GUILayout.BeginHorizontal();
                GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {7})), " : "));
                GUILayout.Space(10);

                if(GUILayout.Button(MyLevelName[ActualLevelChoice]))
                {
                    ActualLevelChoice = ActualLevelChoice + 1;
                    if(ActualLevelChoice == MyLevelName.Length)
                        ActualLevelChoice = 0;
                    // The host first switches its own preset locally, because the RPC that follows
                    // goes only to the other peers.
                    SetLevelPreset(ActualLevelChoice);
                    // The change is buffered so that players who join later also receive the
                    // current level.
                    networkView.RPC("SetLevelPreset", RPCMode.OthersBuffered, ActualLevelChoice);
                }

                GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(" [", ActualLevelChoice + 1), "/"), MyLevelName.Length), "]"));
                GUILayout.EndHorizontal();
                GUI.EndGroup();


                GUI.enabled = false;
                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {8}))))
                    AreAdvancedConnection = true;
                GUI.enabled = true;

                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {3}))))
                    AreOptionsOpen = true;

                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {13}))))
                    ArePlayerOptions = true;

                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
                {
                    // Leaving drops every connection, and the peer type returns to Disconnected,
                    // which brings the root menu back.
                    Network.Disconnect();
                    // The chat entries are cleared on leaving so that the next session starts
                    // empty.
                    MasterServer.UnregisterHost();
                    NetworkMainMenuChat.entries.Clear();
                }

            }

            // Clients see the level name but cannot change it; it follows the host through the
            // SetLevelPreset RPC.
            if(Network.isClient && ArePlayerOptions == false && AreOptionsOpen == false)
            {
                GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {7})), " : "), MyLevelName[ActualLevelChoice]));

                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {3}))))
                    AreOptionsOpen = true;

                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {13}))))
                    ArePlayerOptions = true;

                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
                {
                    // Clearing the shared chat entries matches what the host's leave button does,
                    // so the next session's chat starts empty on clients too.
                    Network.Disconnect();
                    NetworkMainMenuChat.entries.Clear();
                }

            }
        }

        // PollHostList returns the list as last received from the master server. The rows fill in
        // once a RequestHostList reply arrives, and the refresh button below asks again.
        if(AreMultiPlayerOpen == true && AreServerList == true)
        {
            scrollPosition = GUI.BeginScrollView(new Rect(0, 120, 500, 300), scrollPosition, new Rect(0, 0, 285, 400), false, true);
            GUI.BeginGroup(new Rect(0, 0, 1000, 1000));

            foreach(var host in MasterServer.PollHostList())
            {
                GUILayout.BeginHorizontal();

                // The row text is the host's game name followed by its player count and limit, for
                // example "Room | 3 / 32".
                var hostLabel = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(host.gameName, " | "), host.connectedPlayers), " / "), host.playerLimit);
                if(GUILayout.Button(RuntimeServices.op_Addition("- ", hostLabel), MyServerListStyle))
                {
                    // Connecting runs in the background; NW_Connecting shows the waiting screen
                    // until a connection callback clears it.
                    Network.Connect(host);
                    NW_Connecting = true;
                }
                GUILayout.EndHorizontal();
            }

            GUI.EndGroup();
            GUI.EndScrollView();

            // These two buttons use fixed rectangles below the 300 px scroll view rather than
            // GUILayout, so they stay in place however long the list is.
            if(GUI.Button(new Rect(20, 420, 310, 40), RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {14}))))
                MasterServer.RequestHostList("SinaRun2");

            if(GUI.Button(new Rect(20, 470, 310, 40), RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
                AreServerList = false;
        }

        if(AreMultiPlayerOpen == true && AreAdvancedConnection == true)
        {
            // Spaces are stripped from the address each frame before it can be used.
            tempIPToUse = Regex.Replace(tempIPToUse, @"( )+", "");
            tempPortToUse = Regex.Replace(tempPortToUse, @"[^0-9]", "");

            // As on the host page, TryParse runs only after a click. A port that does not parse
            // leaves the page open, and no connection is attempted.
            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {18}))) && int.TryParse(tempPortToUse, out int port))
            {
                // Closing both pages before connecting lets the connecting screen stand alone
                // while NW_Connecting is set.
                AreAdvancedConnection = false;
                AreMultiPlayerOpen = false;
                Network.Connect(tempIPToUse, port, tempPasswordToUse);

                NW_Connecting = true;
            }

            GUI.BeginGroup(new Rect(0, 0, 1000, 1000));
            GUILayout.BeginHorizontal();
            GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {15})), " : "));
            // The address field accepts up to 50 characters; spaces typed into it are stripped on
            // the next pass.
            tempIPToUse = GUILayout.TextField(tempIPToUse, 50, GUILayout.MinWidth(255));
            GUILayout.EndHorizontal();
            GUI.EndGroup();

            GUI.BeginGroup(new Rect(0, 0, 365, 1000));
            GUILayout.BeginHorizontal();
            GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {16})), " : "));
            tempPortToUse = GUILayout.TextField(tempPortToUse, 5, GUILayout.MinWidth(115));
            GUILayout.EndHorizontal();
            GUI.EndGroup();

            GUI.BeginGroup(new Rect(0, 0, 1000, 1000));
            GUILayout.BeginHorizontal();
            GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {17})), " : "));
            tempPasswordToUse = GUILayout.TextField(tempPasswordToUse, 32, GUILayout.MinWidth(275));
            GUILayout.EndHorizontal();
            GUI.EndGroup();

            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
                AreAdvancedConnection = false;
        }

        // The nickname editor is drawn whenever ArePlayerOptions is set, whether it was opened
        // from the multiplayer page or from the connected section. The name box accepts up to 22
        // characters.
        if(ArePlayerOptions == true)
        {
            GUI.BeginGroup(new Rect(0, 0, 1000, 1000));
            GUILayout.BeginHorizontal();
            GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {19})), " : "));
            TempPlayerName = GUILayout.TextField(TempPlayerName, 22, GUILayout.MinWidth(275));
            GUILayout.EndHorizontal();
            GUI.EndGroup();

            if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
            {
                // Leaving commits the edit, then SavePlayerPrefs stores it together with every
                // other setting.
                ArePlayerOptions = false;
                PlayerNickName = TempPlayerName;
                SavePlayerPrefs();
                // Nickname is read back after saving so that the network name matches the stored
                // one.
                NetworkManager.playerName = PlayerPrefs.GetString("Nickname");
            }
        }

        // Each section's back button closes that section and saves all settings; the list of four
        // sections appears only while none of them is open.
        if(AreOptionsOpen == true)
        {
            if(AreVideoOptionsOpen == false && AreAudioOptionsOpen == false && AreGameOptionsOpen == false && AreInputOptionsOpen == false)
            {
                // ResetOptionsMenu runs before each section opens, so no nested page left open
                // from an earlier visit reappears.
                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {1}))))
                {
                    ResetOptionsMenu();
                    AreVideoOptionsOpen = true;
                }

                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {2}))))
                {
                    ResetOptionsMenu();
                    AreAudioOptionsOpen = true;
                }

                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {3}))))
                {
                    ResetOptionsMenu();
                    AreGameOptionsOpen = true;
                }

                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {4}))))
                {
                    ResetOptionsMenu();
                    AreInputOptionsOpen = true;
                }

                // Closing the options page returns to whichever screen opened it: the root menu,
                // or the connected section when a peer is active.
                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
                {
                    ResetOptionsMenu();
                    AreOptionsOpen = false;
                }
            }

            // The FPS readout sits at the top of the screen, 370 px in from the right edge, while
            // any video page is open.
            if(AreVideoOptionsOpen == true)
                GUI.Label(new Rect(Screen.width - 370, 0, 310, 40), fpstext + "FPS", MyMainMiniStyle);

            if(AreVideoOptionsOpen == true && AreResolutionsOptionsOpen == false && AreEffectOptionsOpen == false)
            {
                // The button shows the current size after the localized label, for example
                // "1920x1080", and opens the resolution list.
                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {7})), " : "), Screen.width), "x"), Screen.height)))
                    AreResolutionsOptionsOpen = true;

                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {8})), " : "), AntiAliasingString)))
                {
                    // Anti-aliasing cycles 0, 2, 4, 8 and back to 0. A value outside these four
                    // matches no branch and stays as it is.
                    if(QualitySettings.antiAliasing == 0)
                        QualitySettings.antiAliasing = 2;
                    else if(QualitySettings.antiAliasing == 2)
                        QualitySettings.antiAliasing = 4;
                    else if(QualitySettings.antiAliasing == 4)
                        QualitySettings.antiAliasing = 8;
                    else if(QualitySettings.antiAliasing == 8)
                        QualitySettings.antiAliasing = 0;
                    SetAntialiasingString();
                }

                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {9}))))
                    AreEffectOptionsOpen = true;

                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {10})), " : "), VSyncString)))
                {
                    // VSync cycles 0, 1, 2 and back to 0; the label is rebuilt right after each
                    // step.
                    if(QualitySettings.vSyncCount == 0)
                        QualitySettings.vSyncCount = 1;
                    else if(QualitySettings.vSyncCount == 1)
                        QualitySettings.vSyncCount = 2;
                    else if(QualitySettings.vSyncCount == 2)
                        QualitySettings.vSyncCount = 0;
                    SetVSyncString();
                }

                // Saving here stores the new anti-aliasing and VSync values, read back from
                // QualitySettings.
                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
                {
                    AreVideoOptionsOpen = false;
                    SavePlayerPrefs();
                }
            }

            // Each button shows the on or off label of one switch and flips it. In display order,
            // the buttons toggle LocalEffectArray entries 0, 2, 1, 3, 4 and 5.
            if(AreVideoOptionsOpen == true && AreEffectOptionsOpen == true)
            {
                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {18})), " : "), RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {4}), string.Empty, new object[] {DumbBoolToInt(LocalEffectArray[0])}))))
                    LocalEffectArray[0] = !LocalEffectArray[0];

                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {39})), " : "), RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {4}), string.Empty, new object[] {DumbBoolToInt(LocalEffectArray[2])}))))
                    LocalEffectArray[2] = !LocalEffectArray[2];

                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {38})), " : "), RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {4}), string.Empty, new object[] {DumbBoolToInt(LocalEffectArray[1])}))))
                    LocalEffectArray[1] = !LocalEffectArray[1];

                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {40})), " : "), RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {4}), string.Empty, new object[] {DumbBoolToInt(LocalEffectArray[3])}))))
                    LocalEffectArray[3] = !LocalEffectArray[3];

                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {41})), " : "), RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {4}), string.Empty, new object[] {DumbBoolToInt(LocalEffectArray[4])}))))
                    LocalEffectArray[4] = !LocalEffectArray[4];

                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {42})), " : "), RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {4}), string.Empty, new object[] {DumbBoolToInt(LocalEffectArray[5])}))))
                    LocalEffectArray[5] = !LocalEffectArray[5];

                // The effect switches reach PlayerPrefs only through this save when the page is
                // left.
                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
                {
                    AreEffectOptionsOpen = false;
                    SavePlayerPrefs();
                }
            }

            if(AreVideoOptionsOpen == true && AreResolutionsOptionsOpen == true)
            {
                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {7})), " : "), Screen.width), "x"), Screen.height)))
                    AreResolutionsOptionsOpen = true;

                // The toggle changes the engine's fullscreen state directly and then refreshes its
                // label.
                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {16})), " : "), FullScreenString)))
                {
                    Screen.fullScreen = !Screen.fullScreen;
                    SetFullscreenString();
                }

                // The eight sizes are listed in a single-column SelectionGrid inside a 285 by 225
                // px scroll view. SelectionGrid returns the index that was clicked, or the
                // previous value when nothing was clicked.
                scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(285), GUILayout.Height(225));
                SelResolutionInt = GUILayout.SelectionGrid(SelResolutionInt, SelResolutionString, 1);
                GUILayout.EndScrollView();
                // GUI.changed also turns true for other controls drawn earlier in this OnGUI pass,
                // such as the fullscreen toggle. The selection resets to -1 so the same entry can
                // be picked again.
                if(GUI.changed)
                {
                    SetResAccordingToSel();
                    SelResolutionInt = -1;
                }

                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
                {
                    AreResolutionsOptionsOpen = false;
                    SavePlayerPrefs();
                }
            }

            // The label shows the value rounded on the previous pass, for example 0.26.
            if(AreAudioOptionsOpen == true)
            {
                GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {19})), " : "), hAudioVolumeSlider));
                hAudioVolumeSlider = GUILayout.HorizontalSlider(hAudioVolumeSlider, 0f, 1f, GUILayout.Width(450));

                // Volume is rounded to two decimals, e.g. 0.256 becomes 0.26.
                hAudioVolumeSlider = Mathf.Round(hAudioVolumeSlider * 100f) / 100f;
                // MainVolume is written on every pass while the page is open; SavePlayerPrefs
                // writes it again and calls PlayerPrefs.Save when the page closes.
                PlayerPrefs.SetFloat("MainVolume", hAudioVolumeSlider);

                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
                {
                    AreAudioOptionsOpen = false;
                    SavePlayerPrefs();
                }
            }

            if(AreGameOptionsOpen == true)
            {
                // An out-of-range field of view is reset to 65 before the slider, which only
                // covers 50 to 110.
                if(hFieldOVSlider < 50 || hFieldOVSlider > 110)
                    hFieldOVSlider = 65;

                GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {21})), " : "), hFieldOVSlider));
                // RoundToInt snaps the slider to whole degrees, so 72.6 becomes 73.
                hFieldOVSlider = Mathf.RoundToInt(GUILayout.HorizontalSlider(hFieldOVSlider, 50, 110, GUILayout.Width(450)));
                // This key differs from "FOView", which SavePlayerPrefs writes.
                PlayerPrefs.SetInt("FieldOFView", hFieldOVSlider);

                // Only languages 1 and 2 are toggled; the label reads entry language-1 of table 0,
                // so language must be at least 1.
                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {0}), string.Empty, new object[] {34})), " : "), RuntimeServices.GetSlice(Languages.LocalizedStrings[0], string.Empty, new object[] {(language - 1)}))))
                    if(language == 1)
                        language = 2;
                    else
                        language = 1;
                // Runs every frame while the panel is open, not only when the language changes.
                PlayerPrefs.SetInt("Language", language);


                // The FOView key is written here through SavePlayerPrefs, and the language through
                // it as well.
                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
                {
                    AreGameOptionsOpen = false;
                    SavePlayerPrefs();
                }
            }

            if(AreInputOptionsOpen == true && AreAdvancedInputOptionsOpen == false)
            {
                GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {22})), " : "), hXSens));
                // The cast truncates, so the sensitivity is a whole number from 1 to 10.
                hXSens = (int)(GUILayout.HorizontalSlider(hXSens, 1, 10, GUILayout.Width(450)));

                GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {23})), " : "), hYSens));
                hYSens = (int)(GUILayout.HorizontalSlider(hYSens, 1, 10, GUILayout.Width(450)));

                // Copies the horizontal sensitivity into the vertical one so both axes match; the
                // Y slider shows the new value on the next pass.
                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {24}))))
                    hYSens = hXSens;

                // Opens the rebind page, which replaces these sliders until its back button is
                // pressed.
                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {25}))))
                    AreAdvancedInputOptionsOpen = true;

                if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
                {
                    AreInputOptionsOpen = false;
                    SavePlayerPrefs();
                }
            }

            if(AreInputOptionsOpen == true && AreAdvancedInputOptionsOpen == true)
            {
                // The key is captured before the buttons are drawn, so when onKeyDown clears
                // AreWeWaitingForInput the buttons below are enabled again in the same pass.
                if(AreWeWaitingForInput == true)
                {
                    var keyEvent = Event.current;
                    // isKey holds for keyboard events, and Input.anyKeyDown holds only in a frame
                    // where some key went down, so holding a key down does not rebind the slot
                    // over and over.
                    if(keyEvent.isKey && Input.anyKeyDown)
                    {
                        // Key events with no key code report "None"; they are skipped so that a
                        // slot is never bound to an empty key.
                        if(keyEvent.keyCode.ToString() != "None")
                            onKeyDown(keyEvent.keyCode);
                    }
                }

                // While waiting for a key, every rebind button is disabled so the target slot
                // (LockInputIndex) cannot change halfway through a capture.
                if(AreWeWaitingForInput == true)
                    GUI.enabled = false;
                // Each of the ten buttons picks one slot in LockInputArray order, with slot 0
                // bound to "W" by default. Pressing one shows a localized waiting notice in its
                // label until a key arrives.
                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {26})), " : "), StringInput[0])))
                {
                    AreWeWaitingForInput = true;
                    LockInputIndex = 0;
                    StringInput[0] = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {36}), typeof(string));
                }
                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {27})), " : "), StringInput[1])))
                {
                    AreWeWaitingForInput = true;
                    LockInputIndex = 1;
                    StringInput[1] = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {36}), typeof(string));
                }
                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {28})), " : "), StringInput[2])))
                {
                    AreWeWaitingForInput = true;
                    LockInputIndex = 2;
                    StringInput[2] = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {36}), typeof(string));
                }
                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {29})), " : "), StringInput[3])))
                {
                    AreWeWaitingForInput = true;
                    LockInputIndex = 3;
                    StringInput[3] = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {36}), typeof(string));
                }
                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {30})), " : "), StringInput[4])))
                {
                    AreWeWaitingForInput = true;
                    LockInputIndex = 4;
                    StringInput[4] = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {36}), typeof(string));
                }
                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {31})), " : "), StringInput[5])))
                {
                    AreWeWaitingForInput = true;
                    LockInputIndex = 5;
                    StringInput[5] = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {36}), typeof(string));
                }
                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {32})), " : "), StringInput[6])))
                {
                    AreWeWaitingForInput = true;
                    LockInputIndex = 6;
                    StringInput[6] = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {36}), typeof(string));
                }
                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {33})), " : "), StringInput[7])))
                {
                    AreWeWaitingForInput = true;
                    LockInputIndex = 7;
                    StringInput[7] = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {36}), typeof(string));
                }
                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {34})), " : "), StringInput[8])))
                {
                    AreWeWaitingForInput = true;
                    LockInputIndex = 8;
                    StringInput[8] = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {36}), typeof(string));
                }
                if(GUILayout.Button(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {35})), " : "), StringInput[9])))
                {
                    AreWeWaitingForInput = true;
                    LockInputIndex = 9;
                    StringInput[9] = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {36}), typeof(string));
                }
                // This check comes after the buttons, so it restores GUI.enabled for the cancel
                // button that follows.
                if(AreWeWaitingForInput == true)
                    GUI.enabled = true;

                if(AreWeWaitingForInput == true)
                {
                    if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {43}))))
                    {
                        AreWeWaitingForInput = false;
                        // Cancelling reloads the labels from preferences, which replaces the
                        // "waiting" text left in the chosen slot with the stored binding.
                        StringInput = PlayerPrefsX.GetStringArray("InputArray");
                    }
                }
                else
                {
                    if(GUILayout.Button(RuntimeServices.op_Addition("- ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
                        AreAdvancedInputOptionsOpen = false;
                }
            }
        }

        // Credits replace the root menu and show entry 0 of table 5 in a single box.
        if(AreCreditsOpen == true)
        {
            GUILayout.Box((string)RuntimeServices.Coerce(RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {5}), string.Empty, new object[] {0}), typeof(string)));

            if(GUILayout.Button(RuntimeServices.op_Addition(" - ", RuntimeServices.GetSlice(RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] {2}), string.Empty, new object[] {0}))))
            {
                // Leaving reopens the extras list, so the player lands where the credits were
                // chosen.
                AreCreditsOpen = false;
                AreExtrasOpen = true;
            }
        }

        // Closes the group that starts 50 px from the left, opened after the footer.
        GUI.EndGroup();
    }

    public virtual void Main()
    {
        // Unity also runs a public Main method when the script starts; this frees the cursor for
        // the menu.
        Screen.lockCursor = false;
    }
}
