// Stand-in for the Unity engine (UnityEngine): application, saved preferences, resources, logging and random numbers; written for this project.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "platformer");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        /// <summary>
        /// Read from UNITY_PLATFORM, else LinuxPlayer; Unity reports the platform the player really
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform =>
            Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), true, out RuntimePlatform r) ? r : RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Only logs the address here; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Engine.Log("[url] " + url);

        public static void Quit()
        {
            Engine.QuitRequested = true;
            Engine.Log("[quit]");
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> data;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        static Dictionary<string, object> D
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(FilePath))
                        foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                            data[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : (object)p.Value.GetInt32();
                }
                catch (Exception e)
                {
                    Engine.Log("PlayerPrefs: cannot read " + FilePath + ": " + e.Message);
                }
                return data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => D.ContainsKey(key);

        static void Set(string key, object value)
        {
            // Every set writes the whole file at once, while Unity keeps changes in memory until
            // Save is called or the player quits.
            D[key] = value;
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(D));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Sprite[]> sheets = new Dictionary<string, Sprite[]>();
        const int Tile = 56;

        static string PathOf(string path, string ext) => Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);

        public static Object Load(string path)
        {
            var f = PathOf(path, ".json");
            return File.Exists(f) ? new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) } : null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static T[] LoadAll<T>(string path) where T : Object
        {
            // Only sprites load here; other types give an empty array. Unlike Unity's import
            // slicing, the PNG is cut into 56-pixel tiles, top row first, sized from header bytes
            // 16 to 23.
            if (typeof(T) != typeof(Sprite)) return new T[0];
            if (!sheets.TryGetValue(path, out var r))
            {
                var f = PathOf(path, ".png");
                if (!File.Exists(f)) return new T[0];
                var head = new byte[24];
                using (var s = File.OpenRead(f)) s.ReadExactly(head, 0, 24);
                int w = BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(16)), h = BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(20));
                var tex = new Texture2D(w, h) { name = Path.GetFileName(path) };
                var list = new List<Sprite>();
                for (int y = h - Tile; y >= 0; y -= Tile)
                    for (int x = 0; x + Tile <= w; x += Tile)
                    {
                        var sp = Sprite.Create(tex, new Rect(x, y, Tile, Tile), new Vector2(0.5f, 0.5f), 100);
                        sp.name = tex.name + "_" + list.Count;
                        list.Add(sp);
                    }
                r = list.ToArray();
                sheets[path] = r;
            }
            return (T[])(object)r;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString() ?? "Null");
    }

    public static class Random
    {
        /// <summary>
        /// Seed 0 gives the same numbers on every run, unlike Unity, whose seed changes per run.
        /// </summary>
        internal static System.Random rng = new System.Random(0);

        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static float value => (float)rng.NextDouble();
    }
}
