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
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, LeftArrow, RightArrow, UpArrow, DownArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Mouse0, Mouse1
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public int fingerId { get; set; }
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
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        public static bool GetMouseButton(int b) { return held.Contains(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonDown(int b) { return down.Contains(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonUp(int b) { return up.Contains(KeyCode.Mouse0 + b); }
        public static float GetAxis(string axis) { return 0; }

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

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; }
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, Android, IPhonePlayer }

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
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static int targetFrameRate { get; set; }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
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
        public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values)); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int v) { Put(key, v.ToString()); }
        public static void SetFloat(string key, float v) { Put(key, v.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string v) { Put(key, v); }
        public static int GetInt(string key, int def = 0) { string v; int r; return Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : def; }
        public static float GetFloat(string key, float def = 0) { string v; float r; return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : def; }
        public static string GetString(string key, string def = "") { string v; return Values.TryGetValue(key, out v) ? v : def; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random(1);
        /// <summary>The stand-in's own: a fixed seed makes runs repeatable.</summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float value { get { return (float)rng.NextDouble(); } }
    }

    public static class SystemInfo
    {
        /// <summary>UNITY_DEVICE_ID, or one made from the machine's name.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? ("device-" + Environment.MachineName); }
        }
        public static bool supportsGyroscope { get { return false; } }
        public static string deviceModel { get { return "console"; } }
    }

    public static class QualitySettings { public static int vSyncCount { get; set; } }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;
        public static int NameToLayer(string name)
        {
            int i = names.IndexOf(name);
            if (i >= 0) return i;
            if (names.Count < 8) names.AddRange(Enumerable.Repeat("", 8 - names.Count));
            names.Add(name);
            return names.Count - 1;
        }
        public static string LayerToName(int layer) { return layer < names.Count ? names[layer] : ""; }
        public static int GetMask(params string[] layers) { return layers.Aggregate(0, (m, l) => m | 1 << NameToLayer(l)); }
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }
}
