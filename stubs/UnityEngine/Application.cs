// Stand-in for Unity's UnityEngine.Application, RuntimePlatform, PlayerPrefs, Screen, SystemInfo, Time and Debug (engine not rebuilt):
// the platform is Android, there is no Pro licence, PlayerPrefs persist as one file in persistentDataPath (a folder the Player names),
// Time advances a fixed step per frame, Debug writes to standard error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, Android = 11 }
    public enum DeviceType { Handheld = 1 }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
        public static string persistentDataPath { get { Directory.CreateDirectory(dataPath); return dataPath; } set { dataPath = value; } }
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool HasProLicense() => false;
        public static int targetFrameRate = -1;
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(string name) { EngineLoop.QueueLoad(name, false); }
        public static AsyncOperation LoadLevelAsync(string name) => EngineLoop.QueueLoad(name, true);
        /// <summary>
        /// Only prints the URL to standard output, where Unity opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        /// <summary>
        /// The process keeps running here, unlike a Unity player, which closes.
        /// </summary>
        public static void Quit() { Console.Error.WriteLine("Application.Quit"); }
    }

    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs()
        {
            string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (path == file) return prefs;
            file = path;
            prefs = new Dictionary<string, object>();
            if (File.Exists(path))
                foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                    prefs[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
            return prefs;
        }
        /// <summary>
        /// Every SetInt, SetString, DeleteKey and DeleteAll writes the whole file at once. Unity
        /// writes preferences on quit or on PlayerPrefs.Save, which this stub lacks.
        /// </summary>
        static void Set(string key, object value) { Prefs()[key] = value; Save(); }
        static void Save() { File.WriteAllText(file ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Prefs())); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) => Prefs().TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs().TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Prefs().ContainsKey(key);
        public static void DeleteKey(string key) { Prefs().Remove(key); Save(); }
        public static void DeleteAll() { Prefs().Clear(); Save(); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain settable fields with a fixed portrait size, unlike Unity's read-only
        /// Screen.width and Screen.height, which follow the display.
        /// </summary>
        public static int width = 640;
        public static int height = 1136;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Stand-in";
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Handheld;
        public static string operatingSystem => "Android OS (stand-in)";
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        internal static void Advance(float step)
        {
            deltaTime = step * timeScale;
            time += deltaTime;
            realtimeSinceStartup += step;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
        /// <summary>
        /// Does nothing, where Unity pauses the editor.
        /// </summary>
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
