// Stand-in for the engine's Input, KeyCode, Event and PlayerPrefs. The host presses and releases
// keys and moves the axes; preferences are typed keys kept in memory, read from the host's file on
// first use and written to it by Save and when the host ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Delete, Tab, Clear, Return, Pause, Escape, Space,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Exclaim, DoubleQuote, Hash, Dollar, Ampersand, Quote, LeftParen, RightParen, Asterisk, Plus,
        Comma, Minus, Period, Slash, Colon, Semicolon, Less, Equals, Greater, Question, At,
        LeftBracket, Backslash, RightBracket, Caret, Underscore, BackQuote,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Numlock, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        LeftCommand, LeftApple, LeftWindows, RightCommand, RightApple, RightWindows, AltGr,
        Help, Print, SysReq, Break, Menu,
        Mouse0, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly List<KeyCode> down = new List<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>Host: the keys go down at the next frame and stay held until Release.</summary>
        public static void Press(IEnumerable<KeyCode> keys)
        {
            foreach (KeyCode key in keys.Where(held.Add))
            {
                down.Add(key);
            }
        }

        public static void Release() => held.Clear();

        /// <summary>Host: an axis ("Mouse X", "Mouse Y", "Mouse ScrollWheel") moves for the next frame.</summary>
        public static void Move(string axis, float value) => axes[axis] = value;

        internal static void EndFrame()
        {
            down.Clear();
            axes.Clear();
        }

        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        /// <summary>
        /// An axis the host has not moved this frame reads 0 here; Unity throws an
        /// ArgumentException for an axis name that its input settings do not define.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        /// <summary>
        /// Gives the same value as GetAxis here, while Unity's GetAxis smooths keyboard and
        /// joystick axes and GetAxisRaw does not.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    }

    /// <summary>
    /// Event.current is never null here and is a new object at each read; in Unity it is null
    /// outside OnGUI.
    /// </summary>
    public sealed class Event
    {
        public bool isKey;
        public KeyCode keyCode;

        /// <summary>The key that went down this frame while OnGUI handles its event, else a repaint.</summary>
        public static Event current => GUI.repainting || Input.down.Count == 0 ? new Event() : new Event { isKey = true, keyCode = Input.down[0] };
    }

    public static class PlayerPrefs
    {
        public static string path = "prefs.txt";
        private static Dictionary<string, object> values;

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
                    {
                        string[] parts = line.Split('\t');
                        string text = Unescape(parts[2]);
                        values[Unescape(parts[1])] = parts[0] == "int" ? int.Parse(text, CultureInfo.InvariantCulture)
                            : parts[0] == "float" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
                    }
                }
                return values;
            }
        }

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");

        private static string Unescape(string s) => Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value);

        private static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out object value) && value is T typed ? typed : defaultValue;

        public static int GetInt(string key) => Get(key, 0);
        public static float GetFloat(string key) => Get(key, 0f);
        public static string GetString(string key) => Get(key, string.Empty);
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            File.WriteAllLines(path, Values.Select(pair => (pair.Value is int ? "int" : pair.Value is float ? "float" : "string") + "\t"
                + Escape(pair.Key) + "\t" + Escape(Convert.ToString(pair.Value, CultureInfo.InvariantCulture))));
        }
    }
}
