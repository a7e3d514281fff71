/*
 * Runs the in-game IMGUI overlay: a pause menu with nested options submenus, end screens for
 * single-player and multiplayer levels, and a HUD showing deaths, time or network state, and
 * speed. Settings live in PlayerPrefs and PlayerPrefsX. Awake loads and applies them, writing the
 * current values first when none exist, and OnPaused saves them each time it runs. Update samples
 * the FPS and reacts to the bound pause and FPS keys and to F2 and F11. Each OnGUI pass draws
 * whichever menu the boolean flags select. Key rebinding arms a waiting state from a button; OnGUI
 * then catches the next key event and hands it to onKeyDown.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MainGUI : MonoBehaviour
{
	/// <summary>
	/// Large HUD text for the timer and speed; OnGUI rewrites its alpha on every pass.
	/// </summary>
	public GUIStyle MyMainStyle;

	/// <summary>
	/// Small HUD text for labels and the FPS counter; its alpha is rewritten along with
	/// MyMainStyle.
	/// </summary>
	public GUIStyle MyMainMiniStyle;

	public GUIStyle MyMainTitleStyle;

	/// <summary>
	/// Assigned as GUI.skin at the start of every OnGUI pass.
	/// </summary>
	public GUISkin MyScrollBarStyle;

	/// <summary>
	/// Not assigned in this class; the offline HUD shows it, and both level-end handlers snapshot
	/// it into LockedEndTime.
	/// </summary>
	[NonSerialized]
	public string TimeText;

	/// <summary>
	/// Seconds, compared against the stored best time in OnSPLevelEnded.
	/// </summary>
	[NonSerialized]
	public float RawTime;

	/// <summary>
	/// Shown zero-padded to four digits with "MPH" appended, e.g. 87 becomes "0087MPH".
	/// </summary>
	[NonSerialized]
	public int HorizontalSpeed;

	[NonSerialized]
	public string MinSpeed;

	/// <summary>
	/// An int despite the name; appended to a localized label in the HUD.
	/// </summary>
	[NonSerialized]
	public int DeathText;

	/// <summary>
	/// Drawn 8x8 at the screen centre when chCrosshair is on.
	/// </summary>
	public Texture2D chTexture;

	/// <summary>
	/// Snapshot of TimeText at level end, so the end screen keeps the final time while TimeText
	/// changes.
	/// </summary>
	private string LockedEndTime;

	private float LockedRawTime;

	/// <summary>
	/// Formatted best time for the current level, built in OnSPLevelEnded.
	/// </summary>
	private string TempTime;

	private string LastWinner;

	/// <summary>
	/// Static, so the pause state is shared by every instance and kept across scene loads; it gates
	/// the whole pause menu in OnGUI.
	/// </summary>
	[NonSerialized]
	public static bool IsPauseEnabled;

	/// <summary>
	/// While set, the pause key is ignored and OnGUI draws the single-player results screen.
	/// </summary>
	private bool IsItEndedSP;

	[NonSerialized]
	public bool IsItEndedMP;

	private bool ShowHUD;

	/// <summary>
	/// Looked up by name in Start; its NetworkManager component loads levels for the host.
	/// </summary>
	[NonSerialized]
	public GameObject NetworkLoader;

	/// <summary>
	/// Expands the host's level picker in the server options and on the multiplayer end screen.
	/// </summary>
	private bool WantChangeLevel;

	/// <summary>
	/// Top-level options list. The flags below are its submenus and are cleared together by
	/// ResetOptionsMenu; resolutions and effects sit inside video, advanced input inside input, and
	/// server options are a separate host-only branch.
	/// </summary>
	private bool AreOptionsOpen;

	private bool AreVideoOptionsOpen;

	private bool AreAudioOptionsOpen;

	private bool AreGameOptionsOpen;

	private bool AreInputOptionsOpen;

	private bool AreServerOptionsOpen;

	private bool AreResolutionsOptionsOpen;

	private bool AreEffectOptionsOpen;

	private bool AreAdvancedInputOptionsOpen;

	/// <summary>
	/// Cached localized labels rebuilt by the Set...String methods whenever the matching setting
	/// changes.
	/// </summary>
	private string AntiAliasingString;

	private string VSyncString;

	private string FullScreenString;

	private string MotionBlurString;

	/// <summary>
	/// Index into Languages.LocalizedStrings; the game options button switches it between 1 and 2.
	/// Entry 0 of that table holds the language names, read at language - 1, so language 2 shows
	/// name slot 1.
	/// </summary>
	[NonSerialized]
	public static int language = 2;

	/// <summary>
	/// Range 0 to 1, rounded to two decimals by the audio menu and stored as "MainVolume".
	/// </summary>
	[NonSerialized]
	public float hAudioVolumeSlider;

	/// <summary>
	/// Field of view in degrees; the game options menu keeps it within 50 to 110 and resets
	/// out-of-range values to 65.
	/// </summary>
	[NonSerialized]
	public int hFieldOVSlider;

	/// <summary>
	/// Mouse sensitivities, whole numbers from 1 to 10 set by the input sliders.
	/// </summary>
	[NonSerialized]
	public int hXSens;

	[NonSerialized]
	public int hYSens;

	/// <summary>
	/// Key names that Update parses into KeyCode with Enum.Parse; slot 7 toggles pause and slot 9
	/// toggles the FPS counter. Each name has to match a KeyCode member, or the parse throws.
	/// </summary>
	[NonSerialized]
	public static string[] LockInputArray = new string[10] { "W", "S", "A", "D", "LeftShift", "Space", "R", "Escape", "T", "F1" };

	/// <summary>
	/// True from clicking a binding button until a key is accepted or the rebinding is cancelled;
	/// it also blocks the pause and F11 keys.
	/// </summary>
	private bool AreWeWaitingForInput;

	/// <summary>
	/// Labels shown beside each binding, parallel to LockInputArray; a slot temporarily holds a
	/// prompt or rejection text and is restored by re-reading the stored array.
	/// </summary>
	private string[] StringInput;

	/// <summary>
	/// Slot being rebound; onKeyDown writes to this index, so it must be set before waiting starts.
	/// </summary>
	private int LockInputIndex;

	/// <summary>
	/// Set by OnDisconnectedFromServer; switches the pause menu to reconnect or main-menu choices
	/// and hides the options list.
	/// </summary>
	private bool NW_DisconnectedFromServer;

	/// <summary>
	/// Boxed int index into Languages.MapRecords. It starts at loadedLevel - 1 and wraps to 0 after
	/// the last record.
	/// </summary>
	private object CurrentLevelServer;

	private bool showfps;

	private string fpstext;

	/// <summary>
	/// Frames counted since the last FPS sample.
	/// </summary>
	public int frameCount;

	/// <summary>
	/// Seconds accumulated since the last sample; the remainder carries over into the next one.
	/// </summary>
	public float dt;

	public float fps;

	/// <summary>
	/// FPS samples per second; 3 means a new value roughly every 0.333 s.
	/// </summary>
	public float updateRate;

	/// <summary>
	/// Scene object named "Particle System", shown or hidden through effect slot 2.
	/// </summary>
	private GameObject LevelParticuleManager;

	/// <summary>
	/// Effect switches: 0 CameraMotionBlur, 1 TiltShift, 2 the particle object, 3 Crease, 4
	/// AntialiasingAsPostEffect, 5 Bloom. All start on except motion blur.
	/// </summary>
	private bool[] LocalEffectArray;

	private Vector2 scrollPosition;

	/// <summary>
	/// Row chosen in the resolution grid; -1 means no row is highlighted, and OnGUI resets it to -1
	/// after applying a choice.
	/// </summary>
	private int SelResolutionInt;

	private bool chCrosshair;

	[NonSerialized]
	public bool JumpScroll;

	/// <summary>
	/// Grid rows; their order must match the cases in SetResAccordingToSel.
	/// </summary>
	private string[] SelResolutionString;

	/// <summary>
	/// These defaults are what SavePlayerPrefs stores on a first run, because Awake saves before it
	/// loads when no "ResX" key exists.
	/// </summary>
	public MainGUI()
	{
		MinSpeed = string.Empty;
		ShowHUD = true;
		hAudioVolumeSlider = 0.25f;
		hFieldOVSlider = 80;
		hXSens = 2;
		hYSens = 2;
		LockInputIndex = -1;
		fpstext = "0";
		updateRate = 3f;
		LocalEffectArray = new bool[6] { false, true, true, true, true, true };
		scrollPosition = Vector2.zero;
		SelResolutionInt = -1;
		SelResolutionString = new string[8] { "- 1920x1200", "- 1920x1080", "- 1600x900", "- 1440x900", "- 1366x768", "- 1280x800", "- 1280x720", "- 1024x768" };
	}

	/// <summary>
	/// Two-level lookup through the Boo runtime: LocalizedStrings[language][section][index]. It
	/// returns an object, so callers that need a string coerce it (see LangString).
	/// </summary>
	private static object LangText(int section, int index)
	{
		object sectionTable = RuntimeServices.GetSlice(Languages.LocalizedStrings[language], string.Empty, new object[] { section });
		return RuntimeServices.GetSlice(sectionTable, string.Empty, new object[] { index });
	}

	private static string LangString(int section, int index)
	{
		// Non-string entries are coerced through the Boo runtime before the cast.
		object text = LangText(section, index);
		if (!(text is string))
		{
			text = RuntimeServices.Coerce(text, typeof(string));
		}
		return (string)text;
	}

	/// <summary>
	/// Loads and applies the stored settings, then builds the cached labels from the resulting
	/// quality and screen state.
	/// </summary>
	public virtual void Awake()
	{
		// Found before loading because ScreenEffectsToggler, called from SetPlayerPrefs, toggles
		// this object.
		LevelParticuleManager = GameObject.Find("Particle System");
		// On a first run nothing is stored yet, so the current values are written first and
		// SetPlayerPrefs then reads back real values instead of missing keys.
		if (PlayerPrefs.HasKey("ResX"))
		{
			SetPlayerPrefs();
		}
		else
		{
			SavePlayerPrefs();
			SetPlayerPrefs();
		}
		SetAntialiasingString();
		SetVSyncString();
		SetFullscreenString();
	}

	public virtual void Start()
	{
		NetworkLoader = GameObject.Find("NetworkLevelLoader(Clone)");
		// Same build-index-to-record offset the single-player end screen uses for MapRecords.
		CurrentLevelServer = Application.loadedLevel - 1;
		MouseLook.IsMousePaused = false;
	}

	/// <summary>
	/// Pushes every stored setting into the running game: resolution, quality, effects, FOV,
	/// crosshair, sensitivities and bindings.
	/// </summary>
	public virtual void SetPlayerPrefs()
	{
		language = PlayerPrefs.GetInt("Language");
		PlayerPrefs.SetInt("Language", language);
		Screen.SetResolution(PlayerPrefs.GetInt("ResX"), PlayerPrefs.GetInt("ResY"), PlayerPrefsX.GetBool("ResFullscreen"));
		QualitySettings.antiAliasing = PlayerPrefs.GetInt("AntiAliasing");
		QualitySettings.vSyncCount = PlayerPrefs.GetInt("Vsync");
		// A stored array of a different length is ignored, so the six defaults stay in place.
		if (PlayerPrefsX.GetBoolArray("VisualEffectPrefs").Length == LocalEffectArray.Length)
		{
			LocalEffectArray = PlayerPrefsX.GetBoolArray("VisualEffectPrefs");
		}
		// Applies the loaded effect flags to the components right away.
		ScreenEffectsToggler();
		hAudioVolumeSlider = PlayerPrefs.GetFloat("MainVolume");
		hFieldOVSlider = PlayerPrefs.GetInt("FOView");
		Camera.main.fieldOfView = hFieldOVSlider;
		chCrosshair = PlayerPrefsX.GetBool("chCrosshair");
		hXSens = PlayerPrefs.GetInt("SensX");
		hYSens = PlayerPrefs.GetInt("SensY");
		JumpScroll = PlayerPrefsX.GetBool("JumpScroll");
		// Read once for the live bindings and once for the labels the rebinding menu shows.
		LockInputArray = PlayerPrefsX.GetStringArray("InputArray");
		StringInput = PlayerPrefsX.GetStringArray("InputArray");
	}

	/// <summary>
	/// Writes the current in-memory settings and flushes them with PlayerPrefs.Save.
	/// </summary>
	public virtual void SavePlayerPrefs()
	{
		PlayerPrefs.SetInt("Language", language);
		PlayerPrefs.SetInt("ResX", Screen.width);
		PlayerPrefs.SetInt("ResY", Screen.height);
		PlayerPrefsX.SetBool("ResFullscreen", Screen.fullScreen);
		PlayerPrefs.SetInt("AntiAliasing", QualitySettings.antiAliasing);
		PlayerPrefs.SetInt("Vsync", QualitySettings.vSyncCount);
		PlayerPrefsX.SetBoolArray("VisualEffectPrefs", LocalEffectArray);
		PlayerPrefs.SetFloat("MainVolume", hAudioVolumeSlider);
		// An FOV of 0 is stored as 80.
		if (hFieldOVSlider == 0)
		{
			PlayerPrefs.SetInt("FOView", 80);
		}
		else
		{
			PlayerPrefs.SetInt("FOView", Mathf.RoundToInt(hFieldOVSlider));
		}
		PlayerPrefsX.SetBool("chCrosshair", chCrosshair);
		PlayerPrefsX.SetBool("JumpScroll", JumpScroll);
		PlayerPrefs.SetInt("SensX", hXSens);
		PlayerPrefs.SetInt("SensY", hYSens);
		PlayerPrefsX.SetStringArray("InputArray", LockInputArray);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Looks up each effect component by type name and sets its enabled property through the
	/// runtime; any component not present is skipped. The checks run in a different order from the
	/// array indices.
	/// </summary>
	public virtual void ScreenEffectsToggler()
	{
		if (GetComponent("CameraMotionBlur") != null)
		{
			RuntimeServices.SetProperty(GetComponent("CameraMotionBlur"), "enabled", LocalEffectArray[0]);
		}
		if (LevelParticuleManager != null)
		{
			LevelParticuleManager.SetActive(LocalEffectArray[2]);
		}
		if (GetComponent("TiltShift") != null)
		{
			RuntimeServices.SetProperty(GetComponent("TiltShift"), "enabled", LocalEffectArray[1]);
		}
		if (GetComponent("Crease") != null)
		{
			RuntimeServices.SetProperty(GetComponent("Crease"), "enabled", LocalEffectArray[3]);
		}
		if (GetComponent("AntialiasingAsPostEffect") != null)
		{
			RuntimeServices.SetProperty(GetComponent("AntialiasingAsPostEffect"), "enabled", LocalEffectArray[4]);
		}
		if (GetComponent("Bloom") != null)
		{
			RuntimeServices.SetProperty(GetComponent("Bloom"), "enabled", LocalEffectArray[5]);
		}
	}

	/// <summary>
	/// Formats seconds as minutes:seconds:milliseconds. For 75.25: minutes 1, seconds 15,
	/// milliseconds 75250 % 1000 = 250, giving "01:15:250". Minutes are not capped, so 3600 s gives
	/// "60:00:000".
	/// </summary>
	public virtual string SimpleTimeConverter(float mytime)
	{
		int minutes = (int)(mytime / 60f);
		int seconds = (int)(mytime % 60f);
		return string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, (int)(mytime * 1000f % 1000f));
	}

	/// <summary>
	/// Forces pause on rather than toggling it, applies it through OnPaused, then switches the menu
	/// to the disconnect choices with all submenus closed.
	/// </summary>
	public virtual void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		IsPauseEnabled = true;
		OnPaused();
		NW_DisconnectedFromServer = true;
		ResetOptionsMenu();
	}

	/// <summary>
	/// Samples the FPS. When dt passes 1/updateRate, fps = frames / dt, rounded. With updateRate 3,
	/// 20 frames over 0.34 s give 58.8, shown as 59, and 0.333 is subtracted from dt.
	/// </summary>
	public virtual void Update()
	{
		frameCount++;
		dt += Time.deltaTime;
		if (!(dt <= 1f / updateRate))
		{
			fps = Mathf.Round((float)frameCount / dt);
			frameCount = 0;
			dt -= 1f / updateRate;
		}
		// The binding is parsed on every frame. Pause is ignored while a rebinding waits, so the
		// captured key does not also toggle the menu, and it is ignored on either end screen.
		if (Input.GetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), LockInputArray[7])) && !AreWeWaitingForInput && !IsItEndedSP && !IsItEndedMP)
		{
			IsPauseEnabled = !IsPauseEnabled;
			OnPaused();
		}
		// Ignored while the input options are open.
		if (Input.GetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), LockInputArray[9])) && !AreInputOptionsOpen)
		{
			showfps = !showfps;
		}
		if (Input.GetKeyDown(KeyCode.F2))
		{
			ShowHUD = !ShowHUD;
		}
		// Wipes all stored settings and reloads the scene. The bindings are reset here because the
		// static array survives the reload, and the next Awake finds no "ResX" key and saves
		// whatever the array holds.
		if (Input.GetKeyDown(KeyCode.F11) && !AreWeWaitingForInput)
		{
			PlayerPrefs.DeleteAll();
			LockInputArray = new string[10] { "W", "S", "A", "D", "LeftShift", "Space", "R", "Escape", "T", "F1" };
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	/// <summary>
	/// Applies the current IsPauseEnabled after a caller has changed it: saves settings, toggles
	/// the blur, frees or locks the mouse and cursor, and closes every menu.
	/// </summary>
	public virtual void OnPaused()
	{
		SavePlayerPrefs();
		RuntimeServices.SetProperty(GetComponent("BlurEffect"), "enabled", IsPauseEnabled);
		// Offline, the time scale flips between 1 and 0 instead of following the pause flag, and
		// any other value is left alone. Callers that must leave time running set it to 1
		// afterwards.
		if (Network.peerType == NetworkPeerType.Disconnected)
		{
			if (Time.timeScale == 1f)
			{
				Time.timeScale = 0f;
			}
			else if (Time.timeScale == 0f)
			{
				Time.timeScale = 1f;
			}
		}
		MouseLook.IsMousePaused = IsPauseEnabled;
		AreOptionsOpen = false;
		ResetOptionsMenu();
		if (IsPauseEnabled)
		{
			Screen.lockCursor = false;
		}
		else
		{
			Screen.lockCursor = true;
		}
	}

	/// <summary>
	/// Freezes time, snapshots the final time, and records a new best under the level name plus
	/// "Time". A stored 0 counts as no record, so the first finish is always saved.
	/// </summary>
	public virtual void OnSPLevelEnded()
	{
		Time.timeScale = 0f;
		LockedEndTime = TimeText;
		LockedRawTime = RawTime;
		IsItEndedSP = true;
		if (LockedRawTime < PlayerPrefs.GetFloat(RuntimeServices.op_Addition(Application.loadedLevelName, "Time")) || PlayerPrefs.GetFloat(RuntimeServices.op_Addition(Application.loadedLevelName, "Time")) == 0f)
		{
			PlayerPrefs.SetFloat(RuntimeServices.op_Addition(Application.loadedLevelName, "Time"), LockedRawTime);
		}
		// Re-reads the stored best, so this shows the better of the old record and this run.
		TempTime = SimpleTimeConverter(PlayerPrefs.GetFloat(RuntimeServices.op_Addition(Application.loadedLevelName, "Time")));
		RuntimeServices.SetProperty(GetComponent("BlurEffect"), "enabled", true);
		MouseLook.IsMousePaused = true;
		Screen.lockCursor = false;
		print(LockedEndTime);
	}

	/// <summary>
	/// OnPaused runs first to close menus and save settings. It also locks the cursor and unpauses
	/// the mouse, so the blur, mouse pause and cursor unlock that follow must come after it.
	/// </summary>
	public virtual void OnMPLevelEnded(string Winnername)
	{
		IsPauseEnabled = false;
		OnPaused();
		LockedEndTime = TimeText;
		LastWinner = Winnername;
		IsItEndedMP = true;
		RuntimeServices.SetProperty(GetComponent("BlurEffect"), "enabled", true);
		MouseLook.IsMousePaused = true;
		Screen.lockCursor = false;
	}

	/// <summary>
	/// Rejects a key that is already bound in one of the slots and shows the message in
	/// that slot's label instead. Waiting continues until a key is accepted or the rebinding is
	/// cancelled.
	/// </summary>
	public virtual void onKeyDown(object incomingKey)
	{
		// Key codes are stored by enum name, the same form Update parses back with Enum.Parse.
		string text = incomingKey.ToString();
		// The check covers every slot, including the one being rebound, so pressing the key it
		// already has is also rejected.
		for (int i = 0; i < LockInputArray.Length; i++)
		{
			if (text == LockInputArray[i])
			{
				StringInput[LockInputIndex] = LangString(2, 37);
				return;
			}
		}
		// Stores the new binding, then re-reads both arrays so the prompt text in StringInput is
		// replaced by the real key names.
		LockInputArray[LockInputIndex] = text;
		PlayerPrefsX.SetStringArray("InputArray", LockInputArray);
		LockInputArray = PlayerPrefsX.GetStringArray("InputArray");
		StringInput = PlayerPrefsX.GetStringArray("InputArray");
		AreWeWaitingForInput = false;
	}

	/// <summary>
	/// Draws the overlay on every GUI event. The flags pick which menu block appears inside the
	/// offset group, and the HUD is drawn outside it.
	/// </summary>
	public virtual void OnGUI()
	{
		GUI.depth = 0;
		GUI.skin = MyScrollBarStyle;
		if (chCrosshair)
		{
			// Subtraction binds tighter than the shift, so a 1920-wide screen gives (1920 - 8) >>
			// 1 = 956.
			GUI.DrawTexture(new Rect(Screen.width - 8 >> 1, Screen.height - 8 >> 1, 8f, 8f), chTexture);
		}
		if (showfps)
		{
			GUI.Label(new Rect(15f, 15f, 200f, 200f), RuntimeServices.op_Addition(fps, "FPS"), MyMainMiniStyle);
		}
		// Every menu below is laid out with GUILayout relative to this group's 50,35 offset.
		GUI.BeginGroup(new Rect(50f, 35f, Screen.width, Screen.height));
		if (IsPauseEnabled)
		{
			GUILayout.Label("SinaRun 2 | " + LangText(1, 5), MyMainTitleStyle, GUILayout.Height(25f));
			GUILayout.Label("—————————————", MyMainTitleStyle, GUILayout.Height(35f));
			if (NW_DisconnectedFromServer)
			{
				GUILayout.Label("- " + LangText(0, 37));
				if (GUILayout.Button("- " + LangText(0, 38)))
				{
					// Unpauses through OnPaused, which flips the offline time scale, then forces
					// it to 1 before reloading the level.
					IsPauseEnabled = !IsPauseEnabled;
					OnPaused();
					Time.timeScale = 1f;
					NW_DisconnectedFromServer = false;
					Application.LoadLevel(Application.loadedLevel);
				}
				if (GUILayout.Button("- " + LangText(0, 0)))
				{
					IsPauseEnabled = false;
					OnPaused();
					Time.timeScale = 1f;
					Application.LoadLevel("MainMenu");
				}
			}
			// Offline pause menu: resume, restart, options and main menu.
			if (!AreOptionsOpen && Network.peerType == NetworkPeerType.Disconnected && !NW_DisconnectedFromServer)
			{
				if (GUILayout.Button("- " + LangText(1, 6)))
				{
					IsPauseEnabled = !IsPauseEnabled;
					OnPaused();
				}
				if (GUILayout.Button("- " + LangText(1, 7)))
				{
					IsPauseEnabled = !IsPauseEnabled;
					OnPaused();
					// Calls ResetPlayer by name on the parent's AdditionalPlayerInput with false.
					UnityRuntimeServices.Invoke(transform.parent.GetComponent("AdditionalPlayerInput"), "ResetPlayer", new object[] { false }, typeof(MonoBehaviour));
				}
				if (GUILayout.Button("- " + LangText(1, 8)))
				{
					AreOptionsOpen = true;
				}
				if (GUILayout.Button("- " + LangText(0, 0)))
				{
					IsPauseEnabled = false;
					OnPaused();
					Application.LoadLevel("MainMenu");
				}
			}
			// Online pause menu. Time is not frozen here because OnPaused only changes the time
			// scale while offline.
			if (!AreOptionsOpen && Network.peerType != NetworkPeerType.Disconnected && !AreServerOptionsOpen)
			{
				if (GUILayout.Button("- " + LangText(1, 6)))
				{
					IsPauseEnabled = !IsPauseEnabled;
					OnPaused();
				}
				if (GUILayout.Button("- " + LangText(1, 8)))
				{
					AreOptionsOpen = true;
				}
				if (Network.isServer && GUILayout.Button("- " + LangText(1, 10)))
				{
					AreServerOptionsOpen = true;
				}
				// Leaves the session: disconnects, unregisters the host listing when hosting, then
				// unpauses and returns to the main menu with time running.
				if (GUILayout.Button("- " + LangText(3, 11)))
				{
					Network.Disconnect();
					if (Network.isServer)
					{
						MasterServer.UnregisterHost();
					}
					IsPauseEnabled = false;
					OnPaused();
					Time.timeScale = 1f;
					Application.LoadLevel("MainMenu");
				}
			}
			if (AreServerOptionsOpen && Network.isServer && Network.peerType != NetworkPeerType.Disconnected)
			{
				if (Network.isServer && GUILayout.Button("- " + LangText(1, 11)))
				{
					WantChangeLevel = !WantChangeLevel;
				}
				if (Network.isServer && WantChangeLevel)
				{
					// The button shows the selected level's name and its 1-based position. With 5
					// records and index 4, it shows "[5/5]"; a click raises the index to 5, which
					// equals the length and wraps to 0.
					object[][] levels = Languages.MapRecords;
					if (GUILayout.Button("   - " + levels[RuntimeServices.UnboxInt32(CurrentLevelServer)][0] + " [" + RuntimeServices.InvokeBinaryOperator("op_Addition", CurrentLevelServer, 1) + "/" + levels.Length + "]"))
					{
						CurrentLevelServer = RuntimeServices.InvokeBinaryOperator("op_Addition", CurrentLevelServer, 1);
						if (RuntimeServices.EqualityOperator(CurrentLevelServer, levels.Length))
						{
							CurrentLevelServer = 0;
						}
					}
					// Drawn disabled, so it cannot be clicked.
					GUI.enabled = false;
					if (GUILayout.Button("   - " + LangText(0, 8)))
					{
						print("Huh?");
					}
					GUI.enabled = true;
					if (GUILayout.Button("   - " + LangText(0, 9)))
					{
						// Level names have their spaces stripped before loading, so "Some Map"
						// becomes "SomeMap".
						Component networkManager = NetworkLoader.GetComponent("NetworkManager");
						object levelName = levels[RuntimeServices.UnboxInt32(CurrentLevelServer)][0];
						if (!(levelName is string))
						{
							levelName = RuntimeServices.Coerce(levelName, typeof(string));
						}
						UnityRuntimeServices.Invoke(networkManager, "SimpleLevelLoad", new object[] { Regex.Replace((string)levelName, "( )+", string.Empty) }, typeof(MonoBehaviour));
					}
				}
				if (GUILayout.Button("- " + LangText(2, 0)))
				{
					AreServerOptionsOpen = false;
					WantChangeLevel = false;
				}
			}
			// Options list appears only while no submenu is open and the disconnect choices are
			// not showing.
			if (AreOptionsOpen && !AreVideoOptionsOpen && !AreAudioOptionsOpen && !AreGameOptionsOpen && !AreInputOptionsOpen && !NW_DisconnectedFromServer)
			{
				if (GUILayout.Button("- " + LangText(2, 1)))
				{
					ResetOptionsMenu();
					AreVideoOptionsOpen = true;
					// The blur is off while the video menu is open, and its back button turns it
					// on again.
					RuntimeServices.SetProperty(GetComponent("BlurEffect"), "enabled", false);
				}
				if (GUILayout.Button("- " + LangText(2, 2)))
				{
					ResetOptionsMenu();
					AreAudioOptionsOpen = true;
				}
				if (GUILayout.Button("- " + LangText(2, 3)))
				{
					ResetOptionsMenu();
					AreGameOptionsOpen = true;
				}
				if (GUILayout.Button("- " + LangText(2, 4)))
				{
					ResetOptionsMenu();
					AreInputOptionsOpen = true;
				}
				if (GUILayout.Button("- " + LangText(2, 0)))
				{
					ResetOptionsMenu();
					AreOptionsOpen = false;
				}
			}
			if (AreVideoOptionsOpen && !AreResolutionsOptionsOpen && !AreEffectOptionsOpen)
			{
				if (GUILayout.Button("- " + LangText(2, 7) + " : " + Screen.width + "x" + Screen.height))
				{
					AreResolutionsOptionsOpen = true;
				}
				if (GUILayout.Button("- " + LangText(2, 8) + " : " + AntiAliasingString))
				{
					// Cycles 0 to 2 to 4 to 8 and back to 0; any other value stays unchanged. The
					// label is rebuilt afterwards.
					if (QualitySettings.antiAliasing == 0)
					{
						QualitySettings.antiAliasing = 2;
					}
					else if (QualitySettings.antiAliasing == 2)
					{
						QualitySettings.antiAliasing = 4;
					}
					else if (QualitySettings.antiAliasing == 4)
					{
						QualitySettings.antiAliasing = 8;
					}
					else if (QualitySettings.antiAliasing == 8)
					{
						QualitySettings.antiAliasing = 0;
					}
					SetAntialiasingString();
				}
				if (GUILayout.Button("- " + LangText(2, 9)))
				{
					AreEffectOptionsOpen = true;
				}
				if (GUILayout.Button("- " + LangText(2, 10) + " : " + VSyncString))
				{
					// Cycles 0 to 1 to 2 and back to 0.
					if (QualitySettings.vSyncCount == 0)
					{
						QualitySettings.vSyncCount = 1;
					}
					else if (QualitySettings.vSyncCount == 1)
					{
						QualitySettings.vSyncCount = 2;
					}
					else if (QualitySettings.vSyncCount == 2)
					{
						QualitySettings.vSyncCount = 0;
					}
					SetVSyncString();
				}
				if (GUILayout.Button("- " + LangText(2, 0)))
				{
					AreVideoOptionsOpen = false;
					RuntimeServices.SetProperty(GetComponent("BlurEffect"), "enabled", true);
				}
			}
			if (AreVideoOptionsOpen && AreEffectOptionsOpen)
			{
				// Buttons are drawn in a different order from the array slots. Each label takes
				// its on/off text from section 4 using DumbBoolToInt.
				if (GUILayout.Button("- " + LangText(2, 18) + " : " + LangText(4, DumbBoolToInt(LocalEffectArray[0]))))
				{
					LocalEffectArray[0] = !LocalEffectArray[0];
					ScreenEffectsToggler();
				}
				if (GUILayout.Button("- " + LangText(2, 39) + " : " + LangText(4, DumbBoolToInt(LocalEffectArray[2]))))
				{
					LocalEffectArray[2] = !LocalEffectArray[2];
					ScreenEffectsToggler();
				}
				if (GUILayout.Button("- " + LangText(2, 38) + " : " + LangText(4, DumbBoolToInt(LocalEffectArray[1]))))
				{
					LocalEffectArray[1] = !LocalEffectArray[1];
					ScreenEffectsToggler();
				}
				if (GUILayout.Button("- " + LangText(2, 40) + " : " + LangText(4, DumbBoolToInt(LocalEffectArray[3]))))
				{
					LocalEffectArray[3] = !LocalEffectArray[3];
					ScreenEffectsToggler();
				}
				if (GUILayout.Button("- " + LangText(2, 41) + " : " + LangText(4, DumbBoolToInt(LocalEffectArray[4]))))
				{
					LocalEffectArray[4] = !LocalEffectArray[4];
					ScreenEffectsToggler();
				}
				if (GUILayout.Button("- " + LangText(2, 42) + " : " + LangText(4, DumbBoolToInt(LocalEffectArray[5]))))
				{
					LocalEffectArray[5] = !LocalEffectArray[5];
					ScreenEffectsToggler();
				}
				if (GUILayout.Button("- " + LangText(2, 0)))
				{
					AreEffectOptionsOpen = false;
				}
			}
			if (AreVideoOptionsOpen && AreResolutionsOptionsOpen)
			{
				if (GUILayout.Button("- " + LangText(2, 7) + " : " + Screen.width + "x" + Screen.height))
				{
					AreResolutionsOptionsOpen = true;
				}
				if (GUILayout.Button("- " + LangText(2, 16) + " : " + FullScreenString))
				{
					Screen.fullScreen = !Screen.fullScreen;
					SetFullscreenString();
				}
				scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(285f), GUILayout.Height(225f));
				SelResolutionInt = GUILayout.SelectionGrid(SelResolutionInt, SelResolutionString, 1);
				GUILayout.EndScrollView();
				// A choice applies the resolution and clears the highlight. If nothing is
				// selected, the index is -1 and SetResAccordingToSel matches no case.
				if (GUI.changed)
				{
					SetResAccordingToSel();
					SelResolutionInt = -1;
				}
				if (GUILayout.Button("- " + LangText(2, 0)))
				{
					AreResolutionsOptionsOpen = false;
				}
			}
			if (AreAudioOptionsOpen)
			{
				GUILayout.Label("- " + LangText(2, 19) + " : " + hAudioVolumeSlider);
				hAudioVolumeSlider = GUILayout.HorizontalSlider(hAudioVolumeSlider, 0f, 1f);
				// Rounds to two decimals, e.g. 0.257 becomes 0.26. The value is written to prefs
				// on every pass while this menu is open.
				hAudioVolumeSlider = Mathf.Round(hAudioVolumeSlider * 100f) / 100f;
				PlayerPrefs.SetFloat("MainVolume", hAudioVolumeSlider);
				if (GUILayout.Button("- " + LangText(2, 0)))
				{
					AreAudioOptionsOpen = false;
				}
			}
			if (AreGameOptionsOpen)
			{
				// Out-of-range values snap to 65 before the slider draws.
				if (hFieldOVSlider < 50 || hFieldOVSlider > 110)
				{
					hFieldOVSlider = 65;
				}
				GUILayout.Label("- " + LangText(2, 21) + " : " + hFieldOVSlider);
				// Applied live to the main camera and to AdditionalPlayerInput's static actualfov
				// on every pass.
				hFieldOVSlider = Mathf.RoundToInt(GUILayout.HorizontalSlider(hFieldOVSlider, 50f, 110f));
				PlayerPrefs.SetInt("FieldOFView", hFieldOVSlider);
				Camera.main.fieldOfView = hFieldOVSlider;
				AdditionalPlayerInput.actualfov = hFieldOVSlider;
				if (GUILayout.Button("- " + LangText(2, 44) + " : " + LangText(4, DumbBoolToInt(chCrosshair))))
				{
					chCrosshair = !chCrosshair;
				}
				if (GUILayout.Button("- " + LangText(0, 34) + " : " + RuntimeServices.GetSlice(Languages.LocalizedStrings[0], string.Empty, new object[] { language - 1 })))
				{
					if (language == 1)
					{
						language = 2;
					}
					else
					{
						language = 1;
					}
				}
				PlayerPrefs.SetInt("Language", language);
				if (GUILayout.Button("- " + LangText(2, 0)))
				{
					AreGameOptionsOpen = false;
				}
			}
			if (AreInputOptionsOpen && !AreAdvancedInputOptionsOpen)
			{
				GUILayout.Label("- " + LangText(2, 22) + " : " + hXSens);
				// The cast truncates, so a slider at 3.9 gives 3.
				hXSens = (int)GUILayout.HorizontalSlider(hXSens, 1f, 10f);
				GUILayout.Label("- " + LangText(2, 23) + " : " + hYSens);
				hYSens = (int)GUILayout.HorizontalSlider(hYSens, 1f, 10f);
				if (GUILayout.Button("- " + LangText(2, 24)))
				{
					// Copies the X sensitivity to Y.
					hYSens = hXSens;
				}
				if (GUILayout.Button("- " + LangText(2, 45) + " : " + LangText(4, DumbBoolToInt(JumpScroll))))
				{
					JumpScroll = !JumpScroll;
				}
				if (GUILayout.Button("- " + LangText(2, 25)))
				{
					AreAdvancedInputOptionsOpen = true;
				}
				if (GUILayout.Button("- " + LangText(2, 0)))
				{
					AreInputOptionsOpen = false;
				}
			}
			if (AreInputOptionsOpen && AreAdvancedInputOptionsOpen)
			{
				if (AreWeWaitingForInput)
				{
					// Captures the next real key press for the slot set in LockInputIndex and
					// passes its KeyCode to onKeyDown.
					Event current = Event.current;
					if (current.isKey && Input.anyKeyDown && current.keyCode.ToString() != "None")
					{
						onKeyDown(current.keyCode);
					}
				}
				if (AreWeWaitingForInput)
				{
					// Binding buttons are disabled while a key is awaited, so the slot cannot
					// change mid-capture.
					GUI.enabled = false;
				}
				for (int i = 0; i < 10; i++)
				{
					// Slot i takes its label from section 2 entry 26 + i, covering entries 26 to
					// 35.
					if (GUILayout.Button("- " + LangText(2, 26 + i) + " : " + StringInput[i]))
					{
						AreWeWaitingForInput = true;
						LockInputIndex = i;
						StringInput[i] = LangString(2, 36);
					}
				}
				if (AreWeWaitingForInput)
				{
					GUI.enabled = true;
				}
				if (AreWeWaitingForInput)
				{
					if (GUILayout.Button("- " + LangText(2, 43)))
					{
						// Cancelling only restores the labels; the bindings themselves are written
						// in onKeyDown and nowhere else.
						StringInput = PlayerPrefsX.GetStringArray("InputArray");
						AreWeWaitingForInput = false;
					}
				}
				else if (GUILayout.Button("- " + LangText(2, 0)))
				{
					AreAdvancedInputOptionsOpen = false;
				}
			}
		}
		// Single-player results: final time, best time, and the second field of the level's
		// MapRecords entry.
		if (IsItEndedSP)
		{
			GUILayout.Label(RuntimeServices.op_Addition("SinaRun 2 | ", LockedEndTime), MyMainTitleStyle, GUILayout.Height(25f));
			GUILayout.Label("—————————————", MyMainTitleStyle, GUILayout.Height(35f));
			GUILayout.Label("- " + LangText(0, 22) + " : " + TempTime);
			GUILayout.Label("- " + LangText(0, 24) + " : " + Languages.MapRecords[Application.loadedLevel - 1][1]);
			if (GUILayout.Button("- " + LangText(1, 7)))
			{
				// The flag is cleared first so OnPaused, with pause off, can unfreeze offline
				// time, lock the cursor and remove the blur.
				IsItEndedSP = false;
				OnPaused();
				UnityRuntimeServices.Invoke(transform.parent.GetComponent("AdditionalPlayerInput"), "ResetPlayer", new object[] { false }, typeof(MonoBehaviour));
			}
			GUI.enabled = false;
			if (GUILayout.Button("- " + LangText(0, 23)))
			{
				AreOptionsOpen = true;
			}
			GUI.enabled = true;
			// Time is restored here because OnSPLevelEnded set the scale to 0.
			if (GUILayout.Button("- " + LangText(0, 0)))
			{
				MouseLook.IsMousePaused = false;
				Time.timeScale = 1f;
				Application.LoadLevel("MainMenu");
			}
		}
		if (IsItEndedMP)
		{
			GUILayout.Label("SinaRun 2 | " + LangText(0, 2), MyMainTitleStyle, GUILayout.Height(25f));
			GUILayout.Label("—————————————", MyMainTitleStyle, GUILayout.Height(35f));
			GUILayout.Label("- " + LangText(0, 31) + " : " + LastWinner);
			GUILayout.Label("- " + LangText(1, 1) + " : " + LockedEndTime);
			if (Network.isServer && GUILayout.Button("- " + LangText(1, 11)))
			{
				WantChangeLevel = !WantChangeLevel;
			}
			if (Network.isServer && WantChangeLevel)
			{
				object[][] levels = Languages.MapRecords;
				if (GUILayout.Button("   - " + levels[RuntimeServices.UnboxInt32(CurrentLevelServer)][0] + " [" + RuntimeServices.InvokeBinaryOperator("op_Addition", CurrentLevelServer, 1) + "/" + levels.Length + "]"))
				{
					CurrentLevelServer = RuntimeServices.InvokeBinaryOperator("op_Addition", CurrentLevelServer, 1);
					if (RuntimeServices.EqualityOperator(CurrentLevelServer, levels.Length))
					{
						CurrentLevelServer = 0;
					}
				}
				GUI.enabled = false;
				if (GUILayout.Button("   - " + LangText(0, 8)))
				{
					print("Huh?");
				}
				GUI.enabled = true;
				if (GUILayout.Button("   - " + LangText(0, 9)))
				{
					Component networkManager = NetworkLoader.GetComponent("NetworkManager");
					object levelName = levels[RuntimeServices.UnboxInt32(CurrentLevelServer)][0];
					if (!(levelName is string))
					{
						levelName = RuntimeServices.Coerce(levelName, typeof(string));
					}
					UnityRuntimeServices.Invoke(networkManager, "SimpleLevelLoad", new object[] { Regex.Replace((string)levelName, "( )+", string.Empty) }, typeof(MonoBehaviour));
				}
			}
			// Host-only restart: reloads the current level by name through NetworkManager.
			if (Network.isServer && GUILayout.Button("- " + LangText(1, 7)))
			{
				UnityRuntimeServices.Invoke(NetworkLoader.GetComponent("NetworkManager"), "SimpleLevelLoad", new object[] { Application.loadedLevelName }, typeof(MonoBehaviour));
			}
			if (GUILayout.Button("- " + LangText(3, 11)))
			{
				Network.Disconnect();
				if (Network.isServer)
				{
					MasterServer.UnregisterHost();
				}
				IsPauseEnabled = false;
				OnPaused();
				Time.timeScale = 1f;
				Application.LoadLevel("MainMenu");
			}
		}
		GUI.EndGroup();
		// Dims the HUD text while paused.
		float textAlpha = IsPauseEnabled ? 0.395f : 0.745f;
		Color mainColor = MyMainStyle.normal.textColor;
		mainColor.a = textAlpha;
		MyMainStyle.normal.textColor = mainColor;
		Color miniColor = MyMainMiniStyle.normal.textColor;
		miniColor.a = textAlpha;
		MyMainMiniStyle.normal.textColor = miniColor;
		// F2 hides the HUD, but the alpha above is still updated.
		if (!ShowHUD)
		{
			return;
		}
		// HUD positions are measured up from the bottom edge, so they follow the resolution.
		GUI.Label(new Rect(130f, Screen.height - 165, 200f, 200f), LangText(1, 0) + DeathText.ToString(), MyMainMiniStyle);
		if (Network.peerType == NetworkPeerType.Disconnected)
		{
			GUI.Label(new Rect(125f, Screen.height - 145, 200f, 200f), TimeText, MyMainStyle);
		}
		else
		{
			GUI.Label(new Rect(125f, Screen.height - 145, 200f, 200f), "NETWORK", MyMainStyle);
		}
		GUI.Label(new Rect(Screen.width - 340, Screen.height - 165, 200f, 200f), LangText(1, 3) + MinSpeed, MyMainMiniStyle);
		GUI.Label(new Rect(Screen.width - 344, Screen.height - 145, 200f, 200f), RuntimeServices.op_Addition(HorizontalSpeed.ToString("0000"), "MPH"), MyMainStyle);
	}

	/// <summary>
	/// Maps a grid row to its resolution and keeps the current fullscreen state; any other value
	/// does nothing.
	/// </summary>
	public virtual void SetResAccordingToSel()
	{
		int selection = SelResolutionInt;
		if (selection == 0)
		{
			Screen.SetResolution(1920, 1200, Screen.fullScreen);
		}
		else if (selection == 1)
		{
			Screen.SetResolution(1920, 1080, Screen.fullScreen);
		}
		else if (selection == 2)
		{
			Screen.SetResolution(1600, 900, Screen.fullScreen);
		}
		else if (selection == 3)
		{
			Screen.SetResolution(1440, 900, Screen.fullScreen);
		}
		else if (selection == 4)
		{
			Screen.SetResolution(1366, 768, Screen.fullScreen);
		}
		else if (selection == 5)
		{
			Screen.SetResolution(1280, 800, Screen.fullScreen);
		}
		else if (selection == 6)
		{
			Screen.SetResolution(1280, 720, Screen.fullScreen);
		}
		else if (selection == 7)
		{
			Screen.SetResolution(1024, 768, Screen.fullScreen);
		}
	}

	/// <summary>
	/// Closes every submenu but leaves AreOptionsOpen as it is, so a caller can return to the
	/// options list.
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
	/// Section 2 entry 6 serves as the label for anti-aliasing 0, vsync 0 and fullscreen off.
	/// Values other than 0, 2, 4 or 8 keep the previous label.
	/// </summary>
	public virtual void SetAntialiasingString()
	{
		int antiAliasing = QualitySettings.antiAliasing;
		if (antiAliasing == 0)
		{
			object textLowContent = LangText(2, 6);
			if (!(textLowContent is string))
			{
				textLowContent = RuntimeServices.Coerce(textLowContent, typeof(string));
			}
			AntiAliasingString = (string)textLowContent;
		}
		else if (antiAliasing == 2)
		{
			object textMedContent = LangText(2, 11);
			if (!(textMedContent is string))
			{
				textMedContent = RuntimeServices.Coerce(textMedContent, typeof(string));
			}
			AntiAliasingString = (string)textMedContent;
		}
		else if (antiAliasing == 4)
		{
			object textHighContent = LangText(2, 12);
			if (!(textHighContent is string))
			{
				textHighContent = RuntimeServices.Coerce(textHighContent, typeof(string));
			}
			AntiAliasingString = (string)textHighContent;
		}
		else if (antiAliasing == 8)
		{
			object textVeryHighContent = LangText(2, 13);
			if (!(textVeryHighContent is string))
			{
				textVeryHighContent = RuntimeServices.Coerce(textVeryHighContent, typeof(string));
			}
			AntiAliasingString = (string)textVeryHighContent;
		}
	}

	/// <summary>
	/// Turns a flag into an index for section 4's off/on texts: false is 0, true is 1.
	/// </summary>
	public virtual int DumbBoolToInt(bool Mybool)
	{
		return (!Mybool) ? 0 : 1;
	}

	/// <summary>
	/// Values other than 0, 1 or 2 keep the previous label.
	/// </summary>
	public virtual void SetVSyncString()
	{
		int vSyncCount = QualitySettings.vSyncCount;
		if (vSyncCount == 0)
		{
			object textLowContent = LangText(2, 6);
			if (!(textLowContent is string))
			{
				textLowContent = RuntimeServices.Coerce(textLowContent, typeof(string));
			}
			VSyncString = (string)textLowContent;
		}
		else if (vSyncCount == 1)
		{
			object textMedContent = LangText(2, 14);
			if (!(textMedContent is string))
			{
				textMedContent = RuntimeServices.Coerce(textMedContent, typeof(string));
			}
			VSyncString = (string)textMedContent;
		}
		else if (vSyncCount == 2)
		{
			object textHighContent = LangText(2, 15);
			if (!(textHighContent is string))
			{
				textHighContent = RuntimeServices.Coerce(textHighContent, typeof(string));
			}
			VSyncString = (string)textHighContent;
		}
	}

	/// <summary>
	/// Reads the current fullscreen state, so it runs after the state is toggled.
	/// </summary>
	public virtual void SetFullscreenString()
	{
		// Section 2 entry 5 when fullscreen is on, entry 6 when it is off.
		if (Screen.fullScreen)
		{
			object textActivatedContent = LangText(2, 5);
			if (!(textActivatedContent is string))
			{
				textActivatedContent = RuntimeServices.Coerce(textActivatedContent, typeof(string));
			}
			FullScreenString = (string)textActivatedContent;
		}
		else
		{
			object textDesactivatedContent = LangText(2, 6);
			if (!(textDesactivatedContent is string))
			{
				textDesactivatedContent = RuntimeServices.Coerce(textDesactivatedContent, typeof(string));
			}
			FullScreenString = (string)textDesactivatedContent;
		}
	}

	/// <summary>
	/// Locks the cursor; OnPaused later sets the lock from the pause state.
	/// </summary>
	public virtual void Main()
	{
		Screen.lockCursor = true;
	}
}
