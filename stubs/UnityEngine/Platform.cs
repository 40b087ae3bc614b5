// Stand-in for Unity's platform services: Input (fed by the host), Screen, Application,
// PlayerPrefs and persistentDataPath (in the folder that UNITY_DATA_PATH names), Random,
// SystemInfo, QualitySettings and LayerMask. The gyroscope only holds its values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { Backspace, Escape, A, D, Mouse0 }
    public enum TouchPhase { Began, Moved, Ended }
    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 deltaPosition { get; set; }
    }
    public class Gyroscope
    {
        public bool enabled { get; set; }
        public float updateInterval { get; set; }
        public Quaternion attitude { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Gyroscope gyroscope = new Gyroscope { attitude = Quaternion.identity };
        public static Gyroscope gyro { get { return gyroscope; } }
        static Touch? touch;
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
        public static Touch GetTouch(int i)
        {
            if (i != 0 || !touch.HasValue) throw new ArgumentException("no touch " + i);
            return touch.Value;
        }
        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetMouseButton(int b) { return held.Contains(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonUp(int b) { return up.Contains(KeyCode.Mouse0 + b); }

        /// <summary>The stand-in's own: the host presses or releases a key.</summary>
        public static void SetKey(KeyCode k, bool pressed)
        {
            if (pressed && held.Add(k)) down.Add(k);
            else if (!pressed && held.Remove(k)) up.Add(k);
        }
        /// <summary>The stand-in's own: the host's finger on the screen, or none.</summary>
        public static void SetTouch(Touch? t) { touch = t; }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); touch = null; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout { get; set; }
    }

    public static class Application
    {
        /// <summary>The folder of saved data: UNITY_DATA_PATH, or "data" under the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "data");
                Directory.CreateDirectory(dir);
                return Path.GetFullPath(dir);
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static int targetFrameRate { get; set; }
        public static string lastOpenedURL { get; private set; }
        public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL " + url); }
        public static void Quit() { Host.Quit(); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
                return values;
            }
        }
        internal static void Reload() { values = null; }
        static void Put(string key, string v) { Values[key] = v; Save(); }
        static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values)); }
        public static void SetInt(string key, int v) { Put(key, v.ToString()); }
        public static void SetString(string key, string v) { Put(key, v); }
        public static int GetInt(string key, int def = 0) { string v; int r; return Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : def; }
        public static string GetString(string key, string def = "") { string v; return Values.TryGetValue(key, out v) ? v : def; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random(1);
        /// <summary>The stand-in's own: a fixed seed makes runs repeatable.</summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
    }

    public static class SystemInfo
    {
        /// <summary>UNITY_DEVICE_ID, or one made from the machine's name.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? ("device-" + Environment.MachineName); }
        }
        public static bool supportsGyroscope { get { return false; } }
    }

    public static class QualitySettings { public static int vSyncCount { get; set; } }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name)
        {
            int i = names.IndexOf(name);
            if (i >= 0) return i;
            if (names.Count < 8) names.AddRange(Enumerable.Repeat("", 8 - names.Count));
            names.Add(name);
            return names.Count - 1;
        }
        public static int GetMask(params string[] layers) { return layers.Aggregate(0, (m, l) => m | 1 << NameToLayer(l)); }
    }
}
