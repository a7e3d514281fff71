// The start: the host's part. It builds each scene's objects in code, as the engine would load them
// (no scene files, no art), then reads one command a line, runs frames and prints the screen, a
// status line and the log. Argument: the preferences file (default prefs.txt in this folder).
using System;
using System.Linq;
using System.Threading;
using UnityEngine;

static class Program
{
    /// <summary>
    /// The order sets each level's build index: MainMenu is added first as index 0, so these become
    /// 1 to 4. For example, BlastTendency is index 2 and its end door stands at z 80.
    /// </summary>
    static readonly string[] Levels = { "UnusualDowntown", "BlastTendency", "ElevatedHighground", "WandererHideout" };

    /// <summary>
    /// Runs the optional setup on the new component before returning it, so a scene builder can
    /// fill public fields in the same statement.
    /// </summary>
    static T Add<T>(GameObject owner, Action<T> setup = null) where T : Component, new()
    {
        T component = owner.AddComponent<T>();
        setup?.Invoke(component);
        return component;
    }

    static GameObject Thing(string name, float x, float y, float z, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, y, z);
        return made;
    }

    static void MainMenuScene()
    {
        GameObject camera = Thing("Main Camera", 0, 1, -10, "MainCamera");
        Add<Camera>(camera);
        // Host.Prefab takes this object out of the scene list, so neither it nor its components
        // are woken or updated; the menu gets only its transform.
        GameObject loader = Host.Prefab("NetworkLevelLoader");
        Add<NetworkManager>(loader);
        Add<NetworkView>(loader);
        Add<MainMenu>(camera, menu =>
        {
            menu.MyMainMiniStyle = new GUIStyle();
            menu.MyFooterStyle = new GUIStyle();
            menu.MyMainTitleStyle = new GUIStyle();
            menu.MyServerListStyle = new GUIStyle();
            menu.MyScrollBarStyle = new GUISkin();
            menu.fadeOutTexture = new Texture2D { name = "fade" };
            // One preset object per level, tagged LevelPreset and spaced 100 apart on x: the first
            // at x 0, the fourth at x 300.
            menu.MyLevelPresets = Levels.Select((level, i) => Thing("Preset " + level, i * 100, 0, 0, "LevelPreset")).ToArray();
            menu.NW_Manager = loader.transform;
        });
        Add<NetworkMainMenuChat>(camera);
        Add<NetworkView>(camera);
        Add<AudioSource>(camera);
        Add<AudioManagerScript>(camera);
    }

    static void LevelScene(int number)
    {
        GameObject player = Thing("Player", 0, 1, 0, "Player");
        Add<CharacterController>(player);
        Add<CharacterMotor>(player);
        Add<FPSInputController>(player);
        Add<AdditionalPlayerInput>(player);
        Add<MouseLook>(player);
        Add<NetworkView>(player);
        // Made without Thing because its position is set relative to the player after parenting,
        // 0.9 above the player's origin.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.parent = player.transform;
        camera.transform.localPosition = new Vector3(0, 0.9f, 0);
        Add<Camera>(camera);
        Add<MainGUI>(camera, gui =>
        {
            gui.MyMainStyle = new GUIStyle();
            gui.MyMainMiniStyle = new GUIStyle();
            gui.MyMainTitleStyle = new GUIStyle();
            gui.MyScrollBarStyle = new GUISkin();
            gui.chTexture = new Texture2D { name = "crosshair" };
        });
        // This copy turns only the clamped pitch, while the player's copy keeps the default MouseX
        // and turns yaw, so looking up never tilts the body.
        Add<MouseLook>(camera, look => look.axes = MouseLook.RotationAxes.MouseY);
        Add<BlurEffect>(camera, blur => blur.enabled = false);
        Add<CameraMotionBlur>(camera);
        Add<TiltShift>(camera);
        Add<Crease>(camera);
        Add<AntialiasingAsPostEffect>(camera);
        Add<Bloom>(camera);
        Add<AudioSource>(camera);
        Add<AudioManagerScript>(camera);
        Add<CameraInvert>(camera);
        Thing("Particle System", 0, 5, 20);
        Add<LockStars>(Thing("Stars", 0, 50, 0));
        GameObject death = Thing("DeathBox", -10, 1, 0);
        Add<BoxCollider>(death, box => { box.isTrigger = true; box.size = new Vector3(4, 4, 4); });
        Add<DeathBox>(death);
        // The end door moves 20 further out per level: level 1 at z 60, level 4 at z 120.
        GameObject door = Thing("EndDoor", 0, 1, 40 + 20 * number);
        Add<BoxCollider>(door, box => { box.isTrigger = true; box.size = new Vector3(6, 6, 6); });
        Add<EndDoorSPMP>(door);
        Add<NetworkView>(door);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Host.quitting; i++)
        {
            // A level loaded by the last frame is shown by one more.
            if (Host.Frame() && i == count - 1)
            {
                // Extending count gives a freshly loaded scene one frame of its own, so its
                // scripts start and its first repaint is what gets printed; earlier loads are
                // already followed by the remaining frames.
                count++;
            }
            // While a network session is open the frames keep the engine's pace, so that peers interleave.
            if (Network.peerType != NetworkPeerType.Disconnected)
            {
                Thread.Sleep(16);
            }
        }
        Input.Release();
    }

    /// <summary>
    /// KEY+KEY is split on '+' and each name is parsed to a KeyCode ignoring case, so 'leftshift+w'
    /// gives two keys; an unknown name throws ArgumentException, which Main reports.
    /// </summary>
    static KeyCode[] Keys(string text) => text.Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToArray();

    static string Status()
    {
        Camera camera = Camera.main;
        // Null when no object carries the Player tag, as in the main menu, which the status line
        // shows as '-'.
        GameObject player = GameObject.FindGameObjectsWithTag("Player").FirstOrDefault();
        AudioSource music = camera == null ? null : camera.audio;
        return string.Format("== {0} | frame {1} | time x{2} | screen {3}x{4} {5} | AA {6} | vsync {7} | cursor {8} | fov {9} | music {10} | player {11}",
            Application.loadedLevelName, Host.frame, Time.timeScale, Screen.width, Screen.height, Screen.fullScreen ? "full-screen" : "windowed",
            QualitySettings.antiAliasing, QualitySettings.vSyncCount, Screen.lockCursor ? "locked" : "free", camera?.fieldOfView,
            music?.volume, player == null ? "-" : player.transform.position.ToString());
    }

    static void Objects()
    {
        foreach (GameObject o in Host.Objects)
        {
            Console.WriteLine("{0} {1} facing {2} {3}", o.name, o.transform.position, o.transform.rotation * Vector3.forward,
                string.Join(" ", new[] { "Camera", "BlurEffect", "CameraMotionBlur", "TiltShift", "Crease", "AntialiasingAsPostEffect", "Bloom" }
                    .Select(type => o.GetComponent(type) as Behaviour).Where(b => b != null).Select(b => b.GetType().Name + (b.enabled ? "" : "(off)"))));
        }
    }

    static void Run(string line)
    {
        // RemoveEmptyEntries makes extra spaces harmless, but rest(n) rejoins the words with
        // single spaces, so 'click  Host   Game' looks for 'Host Game'.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest(int from) => string.Join(" ", words.Skip(from));
        switch (words.FirstOrDefault())
        {
            case "click":
                // If no enabled button of the last repaint matches, no frame runs and nothing else
                // is printed.
                if (!GUI.Click(rest(1)))
                {
                    Console.WriteLine("no enabled button: " + rest(1));
                    return;
                }
                Frames(1);
                break;
            case "type":
                // Fields are numbered from 1 in the order they were drawn in a pass; a missing or
                // non-numeric N throws and is reported by Main.
                GUI.Type(int.Parse(words[1]), rest(2));
                Frames(1);
                break;
            case "slide":
                GUI.Slide(int.Parse(words[1]), float.Parse(words[2]));
                Frames(1);
                break;
            case "press":
                Input.Press(Keys(words[1]));
                Frames(1);
                break;
            case "hold":
                Input.Press(Keys(words[1]));
                Frames(words.Length > 2 ? int.Parse(words[2]) : 1);
                break;
            case "mouse":
                Input.Move("Mouse X", float.Parse(words[1]));
                Input.Move("Mouse Y", float.Parse(words[2]));
                Frames(1);
                break;
            case "scroll":
                Input.Move("Mouse ScrollWheel", float.Parse(words[1]));
                Frames(1);
                break;
            case "wait":
                Frames(int.Parse(words[1]));
                break;
            // objects, quit and the help text return early, so they print no screen, status or
            // log.
            case "objects":
                Objects();
                return;
            case "quit":
                Host.quitting = true;
                return;
            default:
                Console.WriteLine("commands: click TEXT | type N TEXT | slide N VALUE | press KEY | hold KEY[+KEY] FRAMES | mouse DX DY | scroll D | wait FRAMES | objects | quit");
                return;
        }
        // After the frames come the last repaint's lines, the status line, then the log drained by
        // TakeLog, so each logged message prints once.
        Console.WriteLine(GUI.Shown);
        Console.WriteLine(Status());
        foreach (string logged in Host.TakeLog())
        {
            Console.WriteLine("log: " + logged);
        }
    }

    static void Main(string[] args)
    {
        // Set before Host.Start builds the first scene, so any preference read from then on uses
        // this file.
        PlayerPrefs.path = args.Length > 0 ? args[0] : "prefs.txt";
        Host.AddScene("MainMenu", MainMenuScene);
        for (int i = 0; i < Levels.Length; i++)
        {
            // Copied on each pass because the lambda captures it: capturing i would leave every
            // level builder seeing its final value, 4.
            int number = i + 1;
            Host.AddScene(Levels[i], () => LevelScene(number));
        }
        Host.Start();
        // Runs one frame before the first prompt, so the menu's scripts start and its screen is
        // printed.
        Run("wait 1");
        string line;
        // Ends on quit, on Application.Quit from a script, or when input runs out and ReadLine
        // gives null.
        while (!Host.quitting && (line = PromptAndRead()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // Only unreadable commands are caught here; any other exception ends the program
                // without saving preferences.
                Console.WriteLine("could not read the command: " + e.Message);
            }
        }
        PlayerPrefs.Save();
    }

    static string PromptAndRead()
    {
        Console.WriteLine(">");
        return Console.ReadLine();
    }
}
