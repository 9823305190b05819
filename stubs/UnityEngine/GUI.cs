// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent, GUISkin, Event).
// Unity can't be had here and nothing is drawn: each control records its text, else its texture's
// name, in Host.Drawn; buttons, toggles and selection grids act on the click the host asks for,
// and named text fields return what the host typed into them. A key the host presses comes to
// OnGUI as a KeyDown event, and the next frame as a KeyUp.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum FocusType { Native, Keyboard, Passive }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type = EventType.Repaint;
        public KeyCode keyCode;
        public Vector2 mousePosition;
    }

    public class RectOffset { public int left, right, top, bottom; }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name = string.Empty;
        public GUIStyleState normal = new GUIStyleState();
        public RectOffset overflow = new RectOffset();
        public float fixedWidth, fixedHeight;

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            normal = new GUIStyleState { background = other.normal.background };
            overflow = other.overflow;
            fixedWidth = other.fixedWidth;
            fixedHeight = other.fixedHeight;
        }
        public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }

        // About 7 pixels a character and 16 a line, as Unity's default font.
        public Vector2 CalcSize(GUIContent content)
        {
            return new Vector2((content.text ?? string.Empty).Length * 7, 16);
        }
    }

    public class GUIContent
    {
        public string text = string.Empty;
        public Texture image;
        public string tooltip = string.Empty;

        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
        public static GUIContent none { get { return new GUIContent(); } }
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle { name = "label" };
        public GUIStyle button = new GUIStyle { name = "button" };
        public GUIStyle toggle = new GUIStyle { name = "toggle" };
        public GUIStyle box = new GUIStyle { name = "box" };
        public GUIStyle textField = new GUIStyle { name = "textfield" };
        public GUIStyle window = new GUIStyle { name = "window" };
    }

    public class GUILayoutOption { }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static readonly GUISkin defaultSkin = new GUISkin();
        static GUISkin current;
        static string nextName;
        static bool clickUsed;
        static MonoBehaviour drawing;

        public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }
        public static bool enabled { get; set; }
        public static int depth { get; set; }
        public static string tooltip { get; set; }

        internal static void BeginPass()
        {
            Host.Drawn = new List<string>();
            Event.current = new Event { mousePosition = new Vector2(Host.Mouse.x, Screen.height - Host.Mouse.y) };
            string key = Host.pressed.FirstOrDefault(p => Enum.IsDefined(typeof(KeyCode), p));
            if (Host.keyHeld != KeyCode.None)
            {
                Event.current.type = EventType.KeyUp;
                Event.current.keyCode = Host.keyHeld;
                Host.keyHeld = KeyCode.None;
            }
            else if (key != null)
            {
                Event.current.type = EventType.KeyDown;
                Event.current.keyCode = Host.keyHeld = (KeyCode)Enum.Parse(typeof(KeyCode), key);
            }
            enabled = true;
            current = null;
            tooltip = string.Empty;
            clickUsed = false;
        }

        // As Unity does, an input event goes to the windows a script drew last before its OnGUI.
        internal static void Draw(MonoBehaviour b)
        {
            var last = b.windows;
            b.windows = new List<Action>();
            if (Event.current.type != EventType.Repaint)
                foreach (var w in last) w();
            drawing = b;
            Engine.Call(b, "OnGUI");
        }

        internal static void EndPass()
        {
            Host.click = null;
            nextName = null;
        }

        // Records a control; true when it is the one the host clicked.
        internal static bool Record(GUIContent content, GUIStyle style, bool clickable)
        {
            content = content ?? GUIContent.none;
            if (!string.IsNullOrEmpty(content.text)) Host.Drawn.Add(content.text);
            else if (content.image != null) Host.Drawn.Add(content.image.name);
            if (!clickable || !enabled || clickUsed || Host.click == null) return false;
            bool hit = content.text == Host.click || (content.image != null && content.image.name == Host.click)
                || (style != null && style.name == Host.click);
            if (hit) { clickUsed = true; tooltip = content.tooltip; }
            return hit;
        }

        internal static bool Matches(string text)
        {
            if (!enabled || clickUsed || Host.click != text) return false;
            clickUsed = true;
            return true;
        }

        public static void Label(Rect position, Texture image) { Record(new GUIContent(image), skin.label, false); }
        public static void Label(Rect position, string text, GUIStyle style) { Record(new GUIContent(text), style, false); }
        public static void Label(Rect position, Texture image, GUIStyle style) { Record(new GUIContent(image), style, false); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Record(content, style, false); }
        public static void Box(Rect position, Texture image, GUIStyle style) { Record(new GUIContent(image), style, false); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record(new GUIContent(image), null, false); }

        public static bool Button(Rect position, Texture image) { return Record(new GUIContent(image), skin.button, true); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Record(new GUIContent(text), style, true); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Record(content, style, true); }

        public static bool Toggle(Rect position, bool value, string text)
        {
            return Record(new GUIContent(text), skin.toggle, true) ? !value : value;
        }

        public static void SetNextControlName(string name) { nextName = name; }

        public static string TextField(Rect position, string text)
        {
            string typed;
            if (nextName != null && Host.typed.TryGetValue(nextName, out typed) && enabled)
            {
                Host.typed.Remove(nextName);
                text = typed;
            }
            nextName = null;
            Record(new GUIContent(text), skin.textField, false);
            return text;
        }

        public static string PasswordField(Rect position, string password, char maskChar)
        {
            string typed;
            if (nextName != null && Host.typed.TryGetValue(nextName, out typed) && enabled)
            {
                Host.typed.Remove(nextName);
                password = typed;
            }
            nextName = null;
            Record(new GUIContent(new string(maskChar, password.Length)), skin.textField, false);
            return password;
        }

        /// <summary>
        /// Returns value unchanged, so the slider never moves; Unity's slider changes it as the
        /// user drags the thumb.
        /// </summary>
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb)
        {
            return value;
        }

        /// <summary>
        /// Returns clientRect unchanged; Unity returns the window's rect, which can move when the
        /// window is dragged.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Record(new GUIContent(text), skin.window, false);
            drawing.windows.Add(() => func(id));
            if (Event.current.type == EventType.Repaint) func(id);
            return clientRect;
        }
        /// <summary>
        /// Does nothing here; Unity brings the window to the front and gives it focus.
        /// </summary>
        public static void FocusWindow(int windowID) { }

        public static void BeginGroup(Rect position, Texture image) { Record(new GUIContent(image), null, false); }
        public static void BeginGroup(Rect position, GUIStyle style) { }
        public static void EndGroup() { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

        /// <summary>
        /// Areas, groups, spacing and size options are ignored, so controls carry no positions and
        /// only record their text; Unity lays them out.
        /// </summary>
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        /// <summary>
        /// Returns the scroll position it is given; Unity returns it changed when the user scrolls.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record(new GUIContent(text), GUI.skin.label, false); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record(new GUIContent(text), style, false); }
        public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUI.Record(new GUIContent(image), style, false); }

        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Record(content, style, true); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Record(new GUIContent(text), style, true); }

        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.Record(new GUIContent(text), style, true) ? !value : value;
        }

        /// <summary>
        /// Records every item but selects one only when the host's click equals its text; Unity
        /// selects the item under a mouse click.
        /// </summary>
        public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                GUI.Record(new GUIContent(texts[i]), style, false);
                if (GUI.Matches(texts[i])) selected = i;
            }
            return selected;
        }
    }

    public static class GUIUtility
    {
        static int nextId;
        public static int hotControl { get; set; }
        public static int GetControlID(FocusType focus) { return ++nextId; }
        /// <summary>
        /// Returns the point unchanged; Unity converts it into the current GUI coordinates.
        /// </summary>
        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) { return screenPoint; }
    }

    public static class GUILayoutUtility
    {
        /// <summary>
        /// Always an empty Rect here; Unity gives the rect of the last layout control.
        /// </summary>
        public static Rect GetLastRect() { return new Rect(); }
    }
}
