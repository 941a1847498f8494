// Stand-in for the Unity player's services: Application, Time, Input, Screen, PlayerPrefs, Debug.
// Own code, written from what src calls (see DESIGN.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android }
    public enum SystemLanguage { English }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// Always LinuxPlayer in this stub, unlike Unity, which reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        /// <summary>The data folder: the setting GAME_DATA_DIR names it (tests use a temporary one).</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "mototraffic-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.RequestScene(name);
            Engine.CancelSceneRequest();
            return Engine.s_pendingAsync = new AsyncOperation { m_scene = name };
        }
        /// <summary>
        /// Only prints the address, while Unity opens it in the system's browser or store.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
        /// <summary>
        /// Prints and sets a flag for the host instead of closing the application as Unity does.
        /// </summary>
        public static void Quit() { Console.WriteLine("[quit]"); Engine.quitRequested = true; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        internal static void Reset() { timeScale = 1; fixedDeltaTime = 0.02f; deltaTime = time = realtimeSinceStartup = 0; }
        internal static void BeginFrame(float step)
        {
            realtimeSinceStartup += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode { Escape, A, D, E, Q, S, W }

    /// <summary>Input comes from the host: it sets the touches, keys and tilt before each frame.</summary>
    public static class Input
    {
        static readonly HashSet<string> s_held = new HashSet<string>(), s_heldBefore = new HashSet<string>();
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int i) { return touches[i]; }
        public static Vector3 acceleration { get; set; }
        /// <summary>
        /// Never set here, so it keeps its default value, while Unity reports the mouse's pixel
        /// position.
        /// </summary>
        public static Vector3 mousePosition { get; }

        internal static void Reset() { touches = new Touch[0]; s_held.Clear(); s_heldBefore.Clear(); acceleration = Vector3.zero; }

        /// <summary>Host: the touches of the next frame.</summary>
        public static void SetTouches(params Touch[] t) { touches = t; }
        /// <summary>Host: the keys held in the next frame (by name, as KeyCode or as a string).</summary>
        public static void SetKeys(params string[] keys)
        {
            s_heldBefore.Clear(); s_heldBefore.UnionWith(s_held);
            s_held.Clear(); foreach (string k in keys) s_held.Add(k.ToLowerInvariant());
        }

        public static bool GetKey(string name) { return s_held.Contains(name.ToLowerInvariant()); }
        public static bool GetKey(KeyCode key) { return GetKey(key.ToString()); }
        public static bool GetKeyDown(string name) { return GetKey(name) && !s_heldBefore.Contains(name.ToLowerInvariant()); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
        /// <summary>On a touch screen the mouse axes follow the first finger's movement (a tenth of
        /// its pixels), as the player maps them; the keyboard axes stay at rest.</summary>
        public static float GetAxis(string name)
        {
            if (touches.Length > 0 && touches[0].phase == TouchPhase.Moved && (name == "Mouse X" || name == "Mouse Y"))
                return (name == "Mouse X" ? touches[0].deltaPosition.x : touches[0].deltaPosition.y) * 0.1f;
            return 0;
        }
        /// <summary>The first finger stands for the mouse's first button.</summary>
        public static bool GetMouseButton(int button) { return button == 0 && touches.Length > 0; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static int sleepTimeout;
    }

    /// <summary>Kept in a file, prefs.txt, in the data folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) s_values[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
                    }
                return s_values;
            }
        }
        internal static void Reload() { s_values = null; }
        /// <summary>
        /// Each set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// Save or a normal quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
        }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int def) { string v; int r; return Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : def; }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float def)
        {
            string v; float r;
            return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : def;
        }
        public static string GetString(string key, string def) { string v; return Values.TryGetValue(key, out v) ? v : def; }
    }

    public static class Debug
    {
        /// <summary>
        /// Always false in this stub, while in Unity it is true in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
        /// <summary>
        /// Draws nothing here, while Unity draws the ray as a line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
