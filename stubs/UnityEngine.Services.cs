// Stand-in for the Unity engine's services: Time, Input, Application, PlayerPrefs (kept in a file
// under Application.persistentDataPath), Debug (written to standard output) and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float fixedDeltaTime = 0.02f;

        internal static void Reset() { timeScale = 1f; deltaTime = 0f; unscaledDeltaTime = 0f; time = 0f; }
        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }
    }

    public static class Input
    {
        static HashSet<string> down = new HashSet<string>();

        /// <summary>
        /// Any button name is accepted and an unknown one just gives false, unlike Unity, which
        /// throws when the name is not set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }

        /// <summary>The player presses a button: GetButtonDown is true during the next frame.</summary>
        public static void PressButton(string buttonName) { down.Add(buttonName); }

        internal static void Reset() { down.Clear(); }
        internal static void EndFrame() { down.Clear(); }
    }

    public static class Application
    {
        public static string version = "1.0";
        public static string loadedLevelName { get; internal set; }

        /// <summary>The folder of saved data: the variable UNITY_PERSISTENT_DATA_PATH, else a folder
        /// in the user's local application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RoadCrossing");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// The URL is only written to the log and nothing is opened, unlike Unity, which opens it
        /// in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void LoadLevel(string name) { Engine.RequestLevel(name); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static int GetInt(string key) { object v; return Values.TryGetValue(key, out v) && (v is long || v is int) ? Convert.ToInt32(v) : 0; }
        public static float GetFloat(string key) { object v; return Values.TryGetValue(key, out v) && (v is double || v is float) ? Convert.ToSingle(v) : 0f; }
        public static string GetString(string key) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : string.Empty; }
        public static void SetInt(string key, int value) { Values[key] = (long)value; }
        public static void SetFloat(string key, float value) { Values[key] = (double)value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        /// <summary>
        /// Nothing is written unless Save is called, unlike Unity, which also saves PlayerPrefs on
        /// its own when the application quits.
        /// </summary>
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented)); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class SystemInfo
    {
        // One identifier a machine, the same on every start.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }
}
