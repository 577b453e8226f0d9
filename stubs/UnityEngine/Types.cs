// Stand-in for the Unity engine (not available here, not rebuilt): value types and the static
// services the game calls (time, random, input, screen, platform, log, PlayerPrefs, Resources).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum HideFlags { None = 0, HideAndDontSave = 61 }
    public enum SystemLanguage { Japanese, English }
    public enum DepthTextureMode { None }
    public enum RenderingPath { Forward }
    public enum CameraClearFlags { SolidColor }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion
    {
        internal Vector3 euler;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(Vector3 e) { return new Quaternion { euler = e }; }
        public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }
        public Vector3 eulerAngles { get { return euler; } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        /// <summary>
        /// Both edges are excluded here, so a point on the left or bottom edge is outside; Unity's
        /// Rect.Contains counts the minimum edges as inside.
        /// </summary>
        public bool Contains(Vector2 p) { return p.x > x && p.x < x + width && p.y > y && p.y < y + height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color magenta { get { return new Color(1, 0, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int f) { return Math.Abs(f); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    }

    public static class Time
    {
        /// <summary>
        /// Always a fixed step of 1/targetFrameRate (1/60 by default) in this stub, unlike Unity,
        /// which reports the measured time of the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / Application.targetFrameRate; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static float value { get { return (float)rng.NextDouble(); } }
    }

    public static class Input
    {
        static bool held, wasHeld;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>Set by the host for the coming frame: where the pointer is and whether it is pressed.</summary>
        public static void Set(Vector3 position, bool pressed) { mousePosition = position; wasHeld = held; held = pressed; }
        internal static void EndFrame() { wasHeld = held; }
        /// <summary>
        /// Only button 0 is modelled here, so any other button reads as not pressed, unlike Unity,
        /// which reports buttons 1 and 2 too.
        /// </summary>
        public static bool GetMouseButton(int b) { return b == 0 && held; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && held && !wasHeld; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && !held && wasHeld; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is a fixed 320 by 480 unless set, unlike Unity, which reports the real
        /// display.
        /// </summary>
        public static int width { get; set; } = 320;
        public static int height { get; set; } = 480;
    }

    public static class Application
    {
        public static int targetFrameRate = 60;
        /// <summary>The addresses opened so far (the host has no browser: it prints them).</summary>
        public static readonly List<string> openedURLs = new List<string>();
        public static void OpenURL(string url) { openedURLs.Add(url); Console.WriteLine("OpenURL: " + url); }
        public static SystemLanguage systemLanguage
        {
            // Gives only Japanese or English in this stub; Unity returns the matching value from
            // its full list of languages.
            get { return System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English; }
        }
    }

    public static class SystemInfo
    {
        /// <summary>The environment variable GAME_OS when set (e.g. "Android OS 14"), else the
        /// machine's real system; a test may set a phone's name.</summary>
        public static string operatingSystem { get; set; } = System.Environment.GetEnvironmentVariable("GAME_OS") ?? System.Runtime.InteropServices.RuntimeInformation.OSDescription;
    }

    public static class Debug
    {
        public static void Log(object o) { Console.WriteLine(o); }
        public static void LogWarning(object o) { Console.WriteLine("Warning: " + o); }
        public static void LogError(object o) { Console.Error.WriteLine("Error: " + o); }
    }

    /// <summary>Key to string store, kept in one JSON file that the host chooses.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> store;
        static string file = "PlayerPrefs.json";
        public static string path { get { return file; } set { file = value; store = null; } }
        static Dictionary<string, string> Store()
        {
            if (store == null)
                store = File.Exists(file) ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
            return store;
        }
        public static string GetString(string key) { return Store().TryGetValue(key, out var v) && v != null ? v : ""; }
        /// <summary>
        /// Every set writes the whole file at once in this stub; Unity keeps changes in memory
        /// until Save or quit.
        /// </summary>
        public static void SetString(string key, string value) { Store()[key] = value; Save(); }
        public static bool HasKey(string key) { return Store().ContainsKey(key); }
        public static void DeleteAll() { Store().Clear(); Save(); }
        public static void Save() { File.WriteAllText(file, System.Text.Json.JsonSerializer.Serialize(Store())); }
    }

    /// <summary>Data files are read from Resources/ beside the running assembly; art and sound are
    /// missing: a blank placeholder of the asked type.</summary>
    public static class Resources
    {
        static string Dir { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
        public static Object Load(string path)
        {
            foreach (var ext in new[] { ".json", ".txt" })
                if (File.Exists(Path.Combine(Dir, path + ext))) return new TextAsset(File.ReadAllText(Path.Combine(Dir, path + ext))) { name = Path.GetFileName(path) };
            if (path.StartsWith("Images/")) return Blank(typeof(Texture2D), path);
            if (path.StartsWith("Sounds/")) return Blank(typeof(AudioClip), path);
            return null;
        }
        public static T Load<T>(string path) where T : Object
        {
            // A missing asset of any type but TextAsset gives a blank instance here, where Unity's
            // Resources.Load gives null.
            return Load(path) as T ?? (T)Blank(typeof(T), path);
        }
        static Object Blank(Type t, string path)
        {
            if (t == typeof(TextAsset)) return null;
            var o = (Object)Activator.CreateInstance(t);
            o.name = Path.GetFileName(path);
            return o;
        }
    }
}
