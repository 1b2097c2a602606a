// Stand-in for the Unity engine's static services: Time, Application, Screen, PlayerPrefs, Debug,
// Resources, Input, SceneManager and the immediate-mode GUI (compile-only, OnGUI never runs).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch clock = new Stopwatch();
        static double last;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            clock.Start();
            double now = clock.Elapsed.TotalSeconds;
            deltaTime = (float)(now - last);
            last = now;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            clock.Reset();
            last = 0;
            time = deltaTime = 0;
            frameCount = 0;
        }
    }

    public enum SystemLanguage { English = 10, German = 15, Unknown = 42 }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = 60;
        /// <summary>
        /// Fixed to false here; Unity reports true while running in the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Fixed to true here; Unity reports false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// The folder of the running assembly, where Unity gives the game's own data folder.
        /// </summary>
        public static string dataPath { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/unity3d/RenveTor");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// Only German and English are told apart; every other language maps to Unknown, where
        /// Unity has a member for each of many languages.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                if (lang == "iv")
                    lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
                return lang.StartsWith("de") ? SystemLanguage.German : lang.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    // The window starts at 1280x800 on a 1920x1080 desktop (currentResolution).
    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 800;
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }
        /// <summary>
        /// The fullscreen argument is ignored; only the stored size changes, where Unity also
        /// switches the window mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
        internal static void Reset() { SetResolution(1280, 800, false); }
    }

    // Kept in playerprefs.txt under persistentDataPath, one "key=type:value" line each (type i, f or s).
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            int i = line.IndexOf('=');
                            string value = line.Substring(i + 3);
                            char type = line[i + 1];
                            prefs[line.Substring(0, i)] = type == 'i' ? int.Parse(value, CultureInfo.InvariantCulture)
                                : type == 'f' ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                        }
                }
                return prefs;
            }
        }
        internal static void Drop() { prefs = null; }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Prefs.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }
        static void Set(string key, object value)
        {
            Prefs[key] = value;
            // Each set rewrites the whole file at once, where Unity keeps changes in memory until
            // Save or quit.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
            Save();
        }
        public static void Save()
        {
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "=" + (p.Value is int ? "i:" + p.Value
                : p.Value is float ? "f:" + ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : "s:" + p.Value)));
        }
    }

    // Log goes to standard output, warnings and errors to standard error.
    public static class Debug
    {
        static readonly object gate = new object();

        static void Write(TextWriter writer, object message)
        {
            string line = message == null ? "Null" : message.ToString();
            lock (gate)
            {
                writer.WriteLine(line);
            }
        }

        public static void Log(object message) { Write(Console.Out, message); }
        public static void LogWarning(object message) { Write(Console.Error, message); }
        public static void LogError(object message) { Write(Console.Error, message); }
        public static void LogException(Exception exception) { Write(Console.Error, exception); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.LoadResource(path); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var asset = Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Host.MousePosition; } }
    }

    public static class RectTransformUtility
    {
        // Overlay canvas: screen points are world points, taken into the rectangle's local space.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Always returns true and ignores the camera, where Unity returns false when the
            // point's ray misses the rectangle's plane.
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            return true;
        }
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { }
        public int fontSize { get; set; }
    }

    public class GUISkin
    {
        public GUIStyle GetStyle(string styleName) { return new GUIStyle(); }
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();
        public static Color color { get; set; }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
        public static void Label(string text) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    // The load happens at the start of the next frame (Host.Frame).
    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Host.HasScene(sceneName))
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else
                Engine.loads.Add(new System.Collections.Generic.KeyValuePair<string, bool>(sceneName, mode == LoadSceneMode.Additive));
        }
    }
}
