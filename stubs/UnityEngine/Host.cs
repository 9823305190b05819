// The host's side of the Unity stand-in: what Unity's player, its input devices and its build
// settings would give the game. The example, the tests and any driver use it; the game never does.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<KeyValuePair<string, Action>> Levels = new List<KeyValuePair<string, Action>>();
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        internal static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
        internal static string click;
        internal static KeyCode keyHeld;

        public static List<string> Drawn = new List<string>();
        public static ResourceTable Resources = new ResourceTable();
        public static Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static Vector3 Mouse;
        public static bool MouseHeld;
        public static List<string> Joysticks = new List<string>();
        public static List<string> OpenedUrls = new List<string>();
        public static bool QuitAsked;
        public static string DataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RobotVirtualWorlds");

        // Frames of 0.02 s each.
        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++) Engine.Frame();
        }

        public static void Click(string name) { click = name; }
        public static void Type(string control, string text) { typed[control] = text; }
        public static void Press(string button) { pressed.Add(button); }

        // Application.LoadLevel(name, or index in the order added) runs build in a new scene.
        public static void AddLevel(string name, Action build) { Levels.Add(new KeyValuePair<string, Action>(name, build)); }

        // A new empty world.
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Levels.Clear();
            pressed.Clear();
            typed.Clear();
            click = null;
            keyHeld = KeyCode.None;
            Application.levelToLoad = null;
            Drawn = new List<string>();
            Resources = new ResourceTable();
            Axes = new Dictionary<string, float>();
            Mouse = Vector3.zero;
            MouseHeld = false;
            Joysticks = new List<string>();
            OpenedUrls = new List<string>();
            QuitAsked = false;
            DataPath = Path.Combine(Path.GetTempPath(), "rvw-" + Guid.NewGuid().ToString("N"));
        }

        // What Resources.Load finds. A GameObject put here leaves the scene and becomes an asset.
        public class ResourceTable
        {
            readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
            public Object this[string path]
            {
                get { Object o; return assets.TryGetValue(path, out o) ? o : null; }
                set
                {
                    assets[path] = value;
                    var g = value as GameObject;
                    if (g == null) return;
                    foreach (var x in Engine.Tree(g))
                    {
                        x.isAsset = true;
                        Engine.Scene.Remove(x);
                    }
                    Engine.ToWake.RemoveAll(b => b.gameObject.isAsset);
                }
            }
        }
    }
}
