// Stand-in for the engine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, Texture2D): each
// OnGUI pass records what it draws, in order, as lines of text. Labels and boxes show their text,
// buttons [text], text fields {N: value}, sliders <N: value (min-max)>, textures (image NAME).
// A click, typed value or slider value that the host queues is returned in the next event pass,
// which runs before the repaint pass of that frame, as the engine handles input events.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class GUI
    {
        internal static bool repainting;
        private static List<string> lines = new List<string>();
        private static List<string> row;
        private static List<string> buttons = new List<string>();
        private static List<string> shownButtons = new List<string>();
        private static int fields;
        private static int sliders;
        private static string click;
        private static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
        private static readonly Dictionary<int, float> slid = new Dictionary<int, float>();

        public static int depth;
        public static GUISkin skin;
        public static Color color = new Color(1f, 1f, 1f, 1f);
        public static bool enabled = true;
        public static bool changed;

        /// <summary>Host: the lines of the last repaint pass.</summary>
        public static string Shown { get; private set; } = string.Empty;

        internal static bool HasQueuedAction => click != null || typed.Count > 0 || slid.Count > 0;

        /// <summary>Host: clicks the first enabled button shown whose text, less a leading "- ", is text, else starts with it.</summary>
        public static bool Click(string text)
        {
            click = shownButtons.FirstOrDefault(b => b == text) ?? shownButtons.FirstOrDefault(b => b.StartsWith(text));
            return click != null;
        }

        public static void Type(int field, string text) => typed[field] = text;

        public static void Slide(int slider, float value) => slid[slider] = value;

        internal static void Pass(bool repaint)
        {
            repainting = repaint;
            lines = new List<string>();
            buttons = new List<string>();
            fields = sliders = 0;
            Host.Scripts(s => true, s =>
            {
                enabled = true;
                changed = false;
                Host.Call(s, "OnGUI");
            });
            if (repaint)
            {
                Shown = string.Join("\n", lines);
                shownButtons = buttons;
            }
            click = null;
            typed.Clear();
            slid.Clear();
        }

        internal static void Add(string item)
        {
            if (row != null)
            {
                row.Add(item);
            }
            else
            {
                lines.Add(item);
            }
        }

        internal static void AddText(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                Add(text);
            }
        }

        internal static bool Press(string text)
        {
            Add("[" + text + "]" + (enabled ? string.Empty : " (disabled)"));
            string normal = text.Trim();
            normal = normal.StartsWith("- ") ? normal.Substring(2).Trim() : normal;
            if (!enabled)
            {
                return false;
            }
            buttons.Add(normal);
            if (repainting || click != normal)
            {
                return false;
            }
            click = null;
            changed = true;
            return true;
        }

        internal static string Field(string text, int maxLength)
        {
            int number = ++fields;
            Add("{" + number + ": " + text + "}");
            if (repainting || !typed.TryGetValue(number, out string value))
            {
                return text;
            }
            changed = true;
            return value.Length > maxLength ? value.Substring(0, maxLength) : value;
        }

        internal static float Slider(float value, float left, float right)
        {
            int number = ++sliders;
            Add(string.Format(CultureInfo.InvariantCulture, "<{0}: {1} ({2}-{3})>", number, value, left, right));
            if (repainting || !slid.TryGetValue(number, out float moved))
            {
                return value;
            }
            changed = true;
            return Mathf.Clamp(moved, left, right);
        }

        internal static void BeginRow() => row = new List<string>();

        internal static void EndRow()
        {
            List<string> items = row;
            row = null;
            Add(string.Join(" ", items));
        }

        /// <summary>
        /// Position and style are ignored here; Unity draws the label at the rectangle with the
        /// style.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => AddText(text);

        public static bool Button(Rect position, string text) => Press(text);

        public static void DrawTexture(Rect position, Texture image) => Add("(image " + image?.name + ")");

        /// <summary>
        /// Groups and their end calls do nothing here, while Unity clips and offsets the controls
        /// inside to the group's rectangle.
        /// </summary>
        public static void BeginGroup(Rect position)
        {
        }

        public static void EndGroup()
        {
        }

        /// <summary>
        /// Returns the scroll position unchanged, so content never scrolls, while Unity's scroll
        /// view returns the position as the user moves it.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) => scrollPosition;

        public static void EndScrollView()
        {
        }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) => GUI.AddText(text);

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.AddText(text);

        public static void Box(string text, params GUILayoutOption[] options) => GUI.AddText(text);

        public static bool Button(string text, params GUILayoutOption[] options) => GUI.Press(text);

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Press(text);

        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => GUI.Field(text, maxLength);

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => GUI.Slider(value, leftValue, rightValue);

        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                if (GUI.Press(texts[i]))
                {
                    selected = i;
                }
            }
            return selected;
        }

        /// <summary>
        /// Space adds no gap to the recorded lines, though Unity's layout leaves that many pixels
        /// empty.
        /// </summary>
        public static void Space(float pixels)
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options) => GUI.BeginRow();

        public static void EndHorizontal() => GUI.EndRow();

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;

        public static void EndScrollView()
        {
        }

        /// <summary>
        /// Width, Height and MinWidth give an empty option and every layout call here ignores its
        /// options, whereas Unity sizes the control by them.
        /// </summary>
        public static GUILayoutOption Width(float width) => new GUILayoutOption();

        public static GUILayoutOption Height(float height) => new GUILayoutOption();

        public static GUILayoutOption MinWidth(float minWidth) => new GUILayoutOption();
    }

    public sealed class GUILayoutOption
    {
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>
    /// GUISkin carries no styles here, unlike Unity's, which holds a style for each kind of
    /// control.
    /// </summary>
    public class GUISkin : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }
}
