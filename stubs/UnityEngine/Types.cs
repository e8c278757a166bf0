// Stand-in for the game engine's value types, assets and services (UnityEngine): vectors, colours,
// time, input, logging, the application, PlayerPrefs, JsonUtility, Resources, textures and audio,
// with only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
        /// <summary>
        /// Uses default float formatting in the current culture, where Unity prints a fixed number
        /// of decimals.
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion { public static Quaternion identity { get { return new Quaternion(); } } }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object o) { return o is Color c && c == this; }
        public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
        public override string ToString()
        {
            // The names and hex text are this stub's own, while Unity prints RGBA(...) with the
            // four components.
            if (this == white) return "white";
            if (this == black) return "black";
            if (this == red) return "red";
            Func<float, int> c8 = v => (int)Math.Round(v * 255);
            return "#" + c8(r).ToString("X2") + c8(g).ToString("X2") + c8(b).ToString("X2") + c8(a).ToString("X2");
        }
    }

    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string html, out Color color)
        {
            color = new Color();
            // Only #RRGGBB and #RRGGBBAA are read. Unity also accepts #RGB, #RGBA and colour names
            // such as red.
            if (html == null || !html.StartsWith("#") || (html.Length != 7 && html.Length != 9)) return false;
            try
            {
                Func<int, float> at = i => Convert.ToInt32(html.Substring(i, 2), 16) / 255f;
                color = new Color(at(1), at(3), at(5), html.Length == 9 ? at(7) : 1);
                return true;
            }
            catch (FormatException) { return false; }
        }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();
        /// <summary>The upper bound is left out; Range(a, a) is a.</summary>
        public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }
    }

    public static class Time
    {
        /// <summary>
        /// Always one fixed frame step of game time, 0.02 seconds. Unity measures the time each
        /// frame actually took.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameStep; } }
    }

    public enum KeyCode { Escape, Q, W, E }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static bool tapped;
        /// <summary>The start holds a key, or taps the screen, for the next frame.</summary>
        public static void Hold(KeyCode key) { held.Add(key); }
        public static void Tap() { tapped = true; }
        internal static void EndFrame() { held.Clear(); tapped = false; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        /// <summary>A key is held for one frame at a time, so it goes down in every frame it is held.</summary>
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && tapped; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        static string dataPath;
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    if (string.IsNullOrEmpty(dataPath))
                        dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dramelio");
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }
        /// <summary>The program's version, set once in the build file.</summary>
        public static string version { get { return Metadata("AppVersion"); } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string loadedLevelName { get { return Engine.activeScene; } }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        /// <summary>
        /// Unity closes the player, while here the process exits at the end of the current frame,
        /// after PlayerPrefs are saved.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); Engine.quitRequested = true; }

        public static string Metadata(string key)
        {
            Assembly a = Assembly.GetEntryAssembly() ?? typeof(Application).Assembly;
            return a.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(m => m.Key == key)?.Value;
        }
    }

    /// <summary>Kept in a file in Application.persistentDataPath, so a later start remembers them.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static readonly JsonSerializerOptions readable = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        /// <summary>
        /// Every change is written to the file at once. Unity writes PlayerPrefs on Save or on
        /// quit.
        /// </summary>
        static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value, readable); Save(); }
        public static void Save() { if (values != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(values, readable)); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
        }
        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;
        }
    }

    public static class JsonUtility
    {
        /// <summary>Public fields, less those marked [NonSerialized], as the engine's serializer takes them.</summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { t => { foreach (var p in t.Properties.Where(p => p.AttributeProvider is FieldInfo f && f.IsDefined(typeof(NonSerializedAttribute))).ToList()) t.Properties.Remove(p); } } }
        };
        /// <summary>
        /// Public properties are written too and private [SerializeField] fields are not, both
        /// unlike Unity's JsonUtility.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public static class Resources
    {
        /// <summary>One Sprite per image in the game's Resources/folder, named after the file.</summary>
        public static Object[] LoadAll(string folder, Type type)
        {
            string dir = Path.Combine(Application.Metadata("CheckoutRoot"), "src", "Resources", folder);
            // Only Sprites load, and any other type gives an empty array, where Unity returns that
            // type's assets.
            if (type != typeof(Sprite) || !Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*.png").OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (Object)Sprite.Create(new Texture2D(File.ReadAllBytes(f), ""), Path.GetFileNameWithoutExtension(f)))
                .ToArray();
        }
        /// <summary>The text file of that name in the game's Resources folder.</summary>
        public static TextAsset LoadText(string file)
        {
            string path = Path.Combine(Application.Metadata("CheckoutRoot"), "src", "Resources", file);
            return new TextAsset(File.ReadAllText(path)) { name = Path.GetFileNameWithoutExtension(file) };
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Texture : Object
    {
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    /// <summary>Keeps the image bytes it is given; its size is read from a PNG header.</summary>
    public class Texture2D : Texture
    {
        byte[] bytes = new byte[0];
        int w, h;
        public Texture2D(int width, int height) { w = width; h = height; }
        internal Texture2D(byte[] data, string name) { LoadImage(data); this.name = name; }
        public override int width { get { return w; } }
        public override int height { get { return h; } }
        /// <summary>
        /// Nothing is decoded: width and height come from a PNG header, and any data gives true,
        /// where Unity returns false for data it can't load.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            bytes = data ?? new byte[0];
            if (bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                w = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                h = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
            }
            return true;
        }
        /// <summary>
        /// Both give back the stored bytes unchanged, so EncodeToJPG yields PNG data when a PNG was
        /// loaded.
        /// </summary>
        public byte[] EncodeToPNG() { return bytes; }
        public byte[] EncodeToJPG() { return bytes; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// Rect, pivot and pixelsPerUnit are ignored, and the sprite gets an empty name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, ""); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, ""); }
        internal static Sprite Create(Texture2D texture, string name) { return new Sprite { texture = texture, name = name }; }
        /// <summary>A blank sprite of that name: the start's placeholder for the game's art.</summary>
        public static Sprite Placeholder(string name) { return Create(new Texture2D(1, 1) { name = name }, name); }
    }

    public class Material : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only a flag: no sound plays and isPlaying stays true until Pause.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal bool activate = true;
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1f : 0.9f; } }
        public bool allowSceneActivation
        {
            get { return activate; }
            set { activate = value; if (value && !isDone) SceneManagement.SceneManager.Activate(this); }
        }
    }
}

namespace UnityEngine.Networking { }
