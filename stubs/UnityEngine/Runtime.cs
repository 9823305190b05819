// Stand-in for Unity's runtime services (Time, Input, Screen, Application, PlayerPrefs, Resources,
// Debug, QualitySettings) and its media components (Camera, Animation, LineRenderer, AudioSource,
// textures). Unity can't be had here: nothing is drawn or heard; values the scripts set are kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float fixedTime { get { return time; } }
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static int frameCount { get; private set; }
        /// <summary>
        /// Every frame lasts exactly 0.02 seconds, so time is frameCount times 0.02; in Unity,
        /// deltaTime is the measured frame time.
        /// </summary>
        internal static void Advance() { frameCount++; time = frameCount * 0.02f; deltaTime = 0.02f; }
        internal static void Reset() { frameCount = 0; time = 0; deltaTime = 0; }
    }

    public enum KeyCode { None, Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Host.Mouse; } }
        public static float GetAxis(string name) { float v; return Host.Axes.TryGetValue(name, out v) ? v : 0; }
        public static bool GetButtonDown(string name) { return Host.pressed.Contains(name); }
        /// <summary>
        /// Reads the same per-frame set as GetButtonDown, so it is true on the frame the host
        /// reports the key, whereas in Unity it is true on the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return Host.pressed.Contains(key.ToString()); }
        public static bool GetMouseButton(int button) { return button == 0 && Host.MouseHeld; }
        public static string[] GetJoystickNames() { return Host.Joysticks.ToArray(); }
        internal static void EndFrame() { Host.pressed.Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600, whereas Unity reports the real screen size.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 600; } }
    }

    public static class Application
    {
        internal static object levelToLoad;
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        public static int targetFrameRate { get; set; }
        public static string persistentDataPath { get { return Host.DataPath; } }
        public static void LoadLevel(int index) { levelToLoad = index; }
        public static void LoadLevel(string name) { levelToLoad = name; }
        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
        public static void Quit() { Host.QuitAsked = true; }
    }

    // Kept in a file under Application.persistentDataPath, so they outlive the run.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string loadedFrom;

        static string File { get { return Path.Combine(Host.DataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, string> Prefs
        {
            get
            {
                if (loadedFrom != File)
                {
                    loadedFrom = File;
                    prefs = System.IO.File.Exists(File)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, string>();
                }
                return prefs;
            }
        }
        static void Set(string key, string value)
        {
            // Each set rewrites the file at once, whereas Unity keeps changes in memory until Save
            // or quit.
            Prefs[key] = value;
            Directory.CreateDirectory(Host.DataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs));
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { string v; return Prefs.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static string GetString(string key, string defaultValue = "") { string v; return Prefs.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    public static class Resources
    {
        /// <summary>
        /// A path missing from the host's table throws KeyNotFoundException, whereas Unity returns
        /// null.
        /// </summary>
        public static Object Load(string path) { return Host.Resources[path]; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class AudioClip : Object { }

    // A movie plays for its duration once started.
    public class MovieTexture : Texture
    {
        public bool loop;
        public float duration;
        public AudioClip audioClip;
        float startedAt = float.NaN;
        public void Play() { startedAt = Time.time; }
        public bool isPlaying { get { return !float.IsNaN(startedAt) && (loop || Time.time < startedAt + duration); } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Stays true for good once played, whereas in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Rect pixelRect = new Rect(0, 0, Screen.width, Screen.height);

        // A pinhole projection of the camera's view onto its pixel rect; z is the depth.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = transform.InverseTransformPoint(p);
            float f = pixelRect.height / 2 / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3(pixelRect.center.x + v.x / v.z * f, pixelRect.center.y + v.y / v.z * f, v.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length = 1;
    }

    public class AnimationState
    {
        public string name;
        public bool enabled;
        public float weight, speed = 1, length = 1, time;
        public WrapMode wrapMode;
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                // An unknown name makes a new state, whereas Unity returns null.
                if (!states.TryGetValue(name, out s))
                    states[name] = s = new AnimationState { name = name, length = clip != null && clip.name == name ? clip.length : 1 };
                return s;
            }
        }
        public void Sample() { }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent { }
}
