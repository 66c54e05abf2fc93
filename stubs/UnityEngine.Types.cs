// Stand-in for the Unity engine (UnityEngine), part two: math types, time, prefs, resources, scenes, screen,
// input, the console, attributes, and the plain physics, render and audio components. Time is stepped by the
// host; PlayerPrefs live in memory; Resources gives a registered prefab, a TextAsset from a .json file in
// the Resources folder beside the assembly, or a blank placeholder for art; Rigidbody, Renderer and
// AudioSource only hold values.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static float Angle(Vector3 from, Vector3 to)
        {
            float d = from.magnitude * to.magnitude;
            return d < 1e-15f ? 0 : (float)(Math.Acos(Mathf.Clamp(Dot(from, to) / d, -1, 1)) * 180 / Math.PI);
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
    }

    // Euler angles in degrees, applied z, then x, then y, as in Unity.
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }
        public static Quaternion Euler(Vector3 e)
        {
            double r = Math.PI / 360;
            Quaternion qx = new Quaternion((float)Math.Sin(e.x * r), 0, 0, (float)Math.Cos(e.x * r));
            Quaternion qy = new Quaternion(0, (float)Math.Sin(e.y * r), 0, (float)Math.Cos(e.y * r));
            Quaternion qz = new Quaternion(0, 0, (float)Math.Sin(e.z * r), (float)Math.Cos(e.z * r));
            return qy * qx * qz;
        }
        public Vector3 eulerAngles
        {
            get
            {
                double d = 180 / Math.PI;
                double m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
                double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - w * y);
                double ax = Math.Asin(Math.Max(-1, Math.Min(1, -m12)));
                bool locked = Math.Abs(m12) > 0.99999;
                double ay = locked ? Math.Atan2(-m20, m00) : Math.Atan2(m02, m22);
                double az = locked ? 0 : Math.Atan2(m10, m11);
                return Wrap(new Vector3((float)(ax * d), (float)(ay * d), (float)(az * d)));
            }
        }
        internal static Vector3 Wrap(Vector3 e)
        {
            Func<float, float> w = a => { a = Mathf.Repeat(a, 360); return Math.Abs(a - 360) < 1e-3f || Math.Abs(a) < 1e-3f ? 0 : a; };
            return new Vector3(w(e.x), w(e.y), w(e.z));
        }
        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
        public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }
        public static bool operator ==(Color x, Color y) { return Math.Abs(x.r - y.r) + Math.Abs(x.g - y.g) + Math.Abs(x.b - y.b) + Math.Abs(x.a - y.a) < 1e-5f; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override string ToString() { return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")"; }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return Clamp(v, 0, 1); }
        public static float Repeat(float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0, length); }
    }

    public static class Random
    {
        /// <summary>
        /// Every run starts from seed 1, and Host.Reset reseeds with 1, so the draws repeat from
        /// run to run, unlike Unity, which starts from a different seed each run; the numbers also
        /// come from System.Random, not from Unity's generator.
        /// </summary>
        static System.Random random = new System.Random(1);
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        /// <summary>
        /// This counts only the stepped seconds (ignoring timeScale), whereas Unity's
        /// realtimeSinceStartup reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load<Object>(path); }
        public static T Load<T>(string path) where T : Object
        {
            Object found;
            // A registered prefab is a GameObject, so asking for a component type gives null here,
            // whereas Unity returns that component from the prefab's root.
            if (Host.prefabs.TryGetValue(path, out found)) return found as T;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
            // Art the game has no file for is a blank placeholder.
            Object art = typeof(T) == typeof(Sprite) ? (Object)new Sprite() : typeof(T) == typeof(Object) || typeof(T) == typeof(Texture) ? new Texture() : null;
            if (art != null) art.name = Path.GetFileName(path);
            return art as T;
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static bool isPlaying { get { return true; } }
        // The level loads at the end of the frame: what was not kept with DontDestroyOnLoad is destroyed,
        // then the host builds the scene.
        public static void LoadLevel(string name) { Host.pendingScene = name; }
    }

    public struct Resolution { public int width, height; }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static Resolution currentResolution { get; internal set; }
        /// <summary>
        /// The fullscreen flag is ignored here; Unity also switches the window to or from full
        /// screen.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public enum KeyCode { None, Escape }

    // Keys and mouse buttons the host presses are down for one frame.
    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static HashSet<int> mouse = new HashSet<int>();
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return mouse.Contains(button); }
        internal static void Clear() { keys.Clear(); mouse.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message, Object context = null) { Console.WriteLine("[log] " + message); }
        public static void LogError(object message, Object context = null) { Console.WriteLine("[error] " + message); }
    }

    public static class GUILayout
    {
        /// <summary>
        /// This adds nothing; Unity's inserts a gap of that many pixels in the current IMGUI
        /// layout.
        /// </summary>
        public static void Space(float pixels) { }
    }

    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class HideInInspector : Attribute { }
    public sealed class SerializeField : Attribute { }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public sealed class ExecuteInEditMode : Attribute { }

    public class Texture : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; textures = new Dictionary<string, Texture>(source.textures); }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { Texture t; textures.TryGetValue(propertyName, out t); return t; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool ownMaterial;
        // Reading material gives this renderer its own copy, as in Unity.
        public Material material
        {
            get
            {
                if (!ownMaterial) { ownMaterial = true; sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); }
                return sharedMaterial;
            }
            set { ownMaterial = true; sharedMaterial = value; }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public bool isKinematic;
    }

    public class CharacterJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public class Collider : Component { }

    public class AudioSource : Behaviour { }
}

namespace UnityEngine.SocialPlatforms
{
    // The social platform API; the game imports the namespace and calls nothing in it.
    public interface ISocialPlatform { }
}
