// Stand-in for the Unity engine: time, input, screen, application, PlayerPrefs, Resources, Debug, the
// Social leaderboard (Google Play Games), assets, renderers, audio, particles, camera, animator, colliders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)StandIn.s_time; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static Vector3 mousePosition { get { return StandIn.s_mouse; } }
        public static bool GetKeyDown(KeyCode key) { return StandIn.s_keys.Contains(key) && !StandIn.s_lastKeys.Contains(key); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        public static int sleepTimeout { get; set; } = -2;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage { English = 10, Korean = 23 }

    public static class Application
    {
        /// <summary>
        /// Platform, version and identifier are fixed here, whereas Unity reports the platform the
        /// game actually runs on and reads the version and identifier from the player settings.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return StandIn.Language; } }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.DefaultCompany.Game"; } }
        public static string loadedLevelName { get; internal set; } = "";
        public static string persistentDataPath { get { return StandIn.DataPath; } }
        /// <summary>
        /// Only logs the address here, where Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[Browser] open " + url); }
        public static void Quit() { Environment.Exit(0); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_data;
        static string s_path;

        static Dictionary<string, object> Data
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (path == s_path) return s_data;
                s_path = path;
                s_data = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (KeyValuePair<string, JsonElement> kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
                        s_data[kv.Key] = kv.Value.ValueKind == JsonValueKind.Number ? (object)kv.Value.GetInt32() : kv.Value.GetString();
                return s_data;
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(s_path));
            File.WriteAllText(s_path, JsonSerializer.Serialize(s_data));
        }

        public static int GetInt(string key, int defaultValue = 0) { object v; return Data.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        /// <summary>
        /// Every set and DeleteAll writes the whole file to disk at once here, while Unity keeps
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Data[key] = value; Save(); }
        public static string GetString(string key, string defaultValue = "") { object v; return Data.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { Data[key] = value; Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        /// <summary>
        /// Only files with these three extensions are found, whereas Unity also imports text assets
        /// from other extensions and images in other formats; a sprite here carries no pixels.
        /// </summary>
        static readonly string[] s_exts = { ".json", ".png", ".wav" };
        static readonly Type[] s_types = { typeof(TextAsset), typeof(Sprite), typeof(AudioClip) };

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        static Object Load(string path, Type type)
        {
            GameObject prefab;
            if (StandIn.s_resPrefabs.TryGetValue(path, out prefab) && type.IsAssignableFrom(typeof(GameObject))) return prefab;
            for (int i = 0; i < s_exts.Length; i++)
            {
                string file = Path.Combine(Root, path + s_exts[i]);
                Object o;
                if (!type.IsAssignableFrom(s_types[i]) || !File.Exists(file)) continue;
                if (s_cache.TryGetValue(file, out o) && o) return o;
                string name = Path.GetFileNameWithoutExtension(file);
                if (i == 0) o = new TextAsset { name = name, text = File.ReadAllText(file) };
                else if (i == 1) o = new Sprite { name = name };
                else o = new AudioClip { name = name, length = WavLength(File.ReadAllBytes(file)) };
                return s_cache[file] = o;
            }
            return null;
        }

        public static Object[] LoadAll(string path)
        {
            path = path.Trim('/');
            string dir = Path.Combine(Root, path);
            IEnumerable<Object> files = !Directory.Exists(dir) ? new Object[0] : Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => s_exts.Contains(Path.GetExtension(f))).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(Path.ChangeExtension(Path.GetRelativePath(Root, f), null).Replace('\\', '/'), s_types[Array.IndexOf(s_exts, Path.GetExtension(f))]));
            return StandIn.s_resPrefabs.Where(kv => kv.Key.StartsWith(path + "/")).Select(kv => (Object)kv.Value).Concat(files).ToArray();
        }

        static float WavLength(byte[] b)
        {
            int byteRate = 0;
            for (int i = 12; i + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, i, 4);
                int size = BitConverter.ToInt32(b, i + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(b, i + 16);
                else if (id == "data") return byteRate > 0 ? Math.Min(size, b.Length - i - 8) / (float)byteRate : 0f;
                i += 8 + size + (size & 1);
            }
            return 0f;
        }
    }

    public static class Social
    {
        internal static Dictionary<string, long> s_best = new Dictionary<string, long>();

        class LocalUser : SocialPlatforms.ILocalUser
        {
            /// <summary>
            /// Sign-in always succeeds here, and the callback runs before Authenticate returns,
            /// while a real platform signs in later and may fail.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("[Leaderboard] signed in to Google Play Games");
                callback(true);
            }
        }

        public static SocialPlatforms.ILocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!s_best.TryGetValue(board, out best) || score > best) s_best[board] = score;
            Debug.Log("[Leaderboard] score " + score + " reported to " + board);
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("[Leaderboard] " + (s_best.Count == 0 ? "no scores yet" : string.Join(", ", s_best.Select(kv => kv.Key + " best " + kv.Value))));
        }
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
        internal AudioClip() { }
        public float length { get; internal set; }
    }

    public enum TextureFormat { RGB24 = 3 }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture2D : Object
    {
        internal byte[] m_bytes;
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { }
        public FilterMode filterMode { get; set; }
        /// <summary>
        /// Always returns true and keeps the bytes undecoded; the texture's size never changes,
        /// unlike Unity, which decodes the image, resizes the texture and returns false on bad
        /// data.
        /// </summary>
        public bool LoadImage(byte[] data) { m_bytes = data; return true; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] m_positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        public float duration { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, whereas in Unity a non-looping system stops
        /// playing by itself once its particles are gone.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioSource : Behaviour
    {
        bool m_playing;
        double m_start;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get { return m_playing && clip != null && (loop || StandIn.s_realTime < m_start + clip.length); } }
        public void Play() { m_playing = true; m_start = StandIn.s_realTime; }
        public void Stop() { m_playing = false; }
        /// <summary>
        /// Both overloads play nothing and leave isPlaying unchanged, unlike Unity, which plays the
        /// clip over any current sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return StandIn.s_comps.OfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera" && c.m_go.activeInHierarchy); } }
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get { return Screen.width / (float)Screen.height; } }

        /// <summary>
        /// Assumes an orthographic camera and ignores its rotation, where Unity also handles
        /// perspective and rotated cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                c.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize, position.z + c.z);
        }
    }

    public class Animator : Behaviour
    {
        internal List<Tuple<string, float, string>> m_events = new List<Tuple<string, float, string>>();
        internal bool m_running;
        public void SetTrigger(string name) { if (m_go.activeInHierarchy) StandIn.Enter(this, name); }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Ignores the camera and the rect's pivot, size and scale and always returns true, unlike
        /// Unity, which projects through the camera onto the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}
