// Stand-in for the engine's player loop (Host), scene loading (Application), Time, Screen,
// QualitySettings and Debug. The host program registers the scenes and runs the frames; script
// messages are called by reflection, and an exception in one is logged while the frame goes on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> world = new List<GameObject>();
        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static readonly List<string> log = new List<string>();
        private static int pendingLevel = -1;
        public static int frame;
        public static bool quitting;

        public static void AddScene(string name, Action build) => scenes.Add(new KeyValuePair<string, Action>(name, build));

        public static void Start() => Load(0);

        /// <summary>An object that is not in the scene, to be cloned by Object.Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            world.Remove(prefab);
            return prefab;
        }

        public static IEnumerable<GameObject> Objects => world.Where(o => o.activeInHierarchy).ToArray();

        public static string[] TakeLog()
        {
            string[] lines = log.ToArray();
            log.Clear();
            return lines;
        }

        internal static void Log(string line) => log.Add(line);

        /// <summary>Runs one frame; true when a level was loaded at its end.</summary>
        public static bool Frame()
        {
            frame++;
            Network.Pump();
            Scripts(s => !s.started, s =>
            {
                s.started = true;
                Call(s, "Start");
            });
            if (Time.timeScale > 0f)
            {
                // Exactly one FixedUpdate runs per frame here, while Unity runs as many fixed
                // steps as the elapsed time calls for.
                Broadcast("FixedUpdate");
            }
            Broadcast("Update");
            Physics.CheckTriggers();
            if (Camera.main != null)
            {
                foreach (string message in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
                {
                    Camera.main.gameObject.SendMessage(message);
                }
            }
            if (Input.down.Count > 0 || GUI.HasQueuedAction)
            {
                GUI.Pass(false);
            }
            GUI.Pass(true);
            Input.EndFrame();
            if (pendingLevel < 0)
            {
                return false;
            }
            Load(pendingLevel);
            return true;
        }

        private static void Load(int index)
        {
            pendingLevel = -1;
            world.RemoveAll(o => !o.kept);
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].Key;
            int first = world.Count;
            scenes[index].Value();
            foreach (GameObject created in world.Skip(first).ToArray())
            {
                Wake(created);
            }
        }

        internal static void RequestLoad(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                Log("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLevel = index;
        }

        internal static void RequestLoad(int index) => pendingLevel = index;

        /// <summary>Awake, then the UnityScript body Main, for each script of an object that has just become active.</summary>
        internal static void Wake(GameObject target)
        {
            if (!world.Contains(target) || !target.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToArray())
            {
                script.awoken = true;
                Call(script, "Awake");
                Call(script, "Main");
            }
            foreach (GameObject child in world.Where(o => o.transform.parent == target.transform).ToArray())
            {
                Wake(child);
            }
        }

        internal static void Scripts(Func<MonoBehaviour, bool> filter, Action<MonoBehaviour> action)
        {
            foreach (GameObject o in world.ToArray())
            {
                foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (o.activeInHierarchy && world.Contains(o) && script.enabled && script.awoken && filter(script))
                    {
                        action(script);
                    }
                }
            }
        }

        /// <summary>Sends a message to every enabled script of every active object.</summary>
        internal static void Broadcast(string message, params object[] args) => Scripts(s => true, s => Call(s, message, args));

        internal static void Call(MonoBehaviour script, string message, params object[] args) => Call(script, message, args, false);

        internal static void Call(MonoBehaviour script, string message, object[] args, bool rpcOnly)
        {
            if (script == null)
            {
                return;
            }
            MethodInfo method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length && (!rpcOnly || m.IsDefined(typeof(RPC), true)));
            if (method == null)
            {
                return;
            }
            try
            {
                ParameterInfo[] parameters = method.GetParameters();
                method.Invoke(script, args.Select((a, i) => Boo.Lang.Runtime.RuntimeServices.Coerce(a, parameters[i].ParameterType)).ToArray());
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException;
                while (inner is TargetInvocationException nested)
                {
                    inner = nested.InnerException;
                }
                Log(inner.GetType().Name + ": " + inner.Message + " (" + script.GetType().Name + "." + message + ")");
            }
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// Both are fixed false here, where Unity reports whether the game runs in the editor or
        /// the web player.
        /// </summary>
        public static bool isEditor => false;
        public static bool isWebPlayer => false;

        public static void LoadLevel(string name) => Host.RequestLoad(name);

        public static void LoadLevel(int index) => Host.RequestLoad(index);

        public static void Quit() => Host.quitting = true;

        /// <summary>
        /// Only logs the address, where Unity opens it in a browser.
        /// </summary>
        public static void OpenURL(string url) => Host.Log("OpenURL " + url);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Always one sixtieth of a second times timeScale, while Unity measures the actual
        /// duration of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f * timeScale;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        public static bool fullScreen;
        public static bool lockCursor;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Plain fields that change nothing here; in Unity, setting them changes the renderer's
        /// multisampling and vertical sync.
        /// </summary>
        public static int antiAliasing;
        public static int vSyncCount;
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go into the host's log, which Program prints after each command, rather than to
        /// Unity's console.
        /// </summary>
        public static void Log(object message) => Host.Log(message == null ? "Null" : message.ToString());
    }
}
