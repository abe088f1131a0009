// Plain stand-in for the Unity engine (the host): Time, Application and scenes, Resources, Input,
// Screen, Cursor, Debug, WWW and the asset types (TextAsset, AudioClip, Sprite, textures),
// attributes. Values that scripts set are kept so that they read back; nothing is shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Unlike Unity, where this is wall-clock time, this stub returns unscaledTime, which moves
        /// only when the host advances frames.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        /// <summary>
        /// Unity restarts this count at each level load; this stub returns total scaled time and
        /// never resets it on a scene change.
        /// </summary>
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Mathf.Max(0f, value); } }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * s_TimeScale;
            time += deltaTime;
            unscaledTime += dt;
            frameCount++;
        }
        internal static void Reset()
        {
            s_TimeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0f; frameCount = 0; fixedDeltaTime = 0.02f;
        }
    }

    public static class Application
    {
        internal static string s_LoadedLevelName = "";
        static string s_DataPath;

        /// <summary>The game's data folder: Assets beside the program, where the build copies it.</summary>
        public static string dataPath
        {
            get { return s_DataPath ?? Path.Combine(AppContext.BaseDirectory, "Assets").Replace('\\', '/'); }
            set { s_DataPath = value; }
        }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        /// <summary>
        /// In Unity this is a separate writable folder per user; here it is the same folder as
        /// dataPath.
        /// </summary>
        public static string persistentDataPath { get { return dataPath; } }
        public static string loadedLevelName { get { return s_LoadedLevelName; } }
        /// <summary>
        /// Always true here, whereas Unity reports false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static void LoadLevel(string name) { Engine.PendingScene = name; }
        /// <summary>
        /// No browser is opened as Unity would: the URL is only recorded and logged.
        /// </summary>
        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); Debug.Log("OpenURL: " + url); }
        public static void Quit() { Host.QuitRequested = true; Engine.Quit(); }
    }

    namespace SceneManagement
    {
        public struct Scene
        {
            public string name;
        }

        public static class SceneManager
        {
            public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
            public static Scene GetActiveScene() { return new Scene { name = Application.loadedLevelName }; }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Files = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>A prefab that the host registered, else a file of the Resources folder; null when there is none.</summary>
        public static Object Load(string path, Type type)
        {
            Object found = LoadPrefab(path) ?? LoadFile(path);
            if (found is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(found) ? found : null;
        }

        static Object LoadPrefab(string path)
        {
            if (Host.LoadedPrefabs.TryGetValue(path, out Object loaded) && loaded) return loaded;
            if (!Host.Prefabs.TryGetValue(path, out Func<Object> build)) return null;
            return Host.LoadedPrefabs[path] = Host.BuildAsset(build);
        }

        static Object LoadFile(string path)
        {
            // As in Unity, resource paths are not case-sensitive.
            string file = Path.Combine(Application.dataPath, "Resources");
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length && file != null; i++)
            {
                bool last = i == parts.Length - 1;
                file = !Directory.Exists(file) ? null : (last ? Directory.GetFiles(file) : Directory.GetDirectories(file))
                    .FirstOrDefault(f => !f.EndsWith(".meta") && string.Equals(last ? Path.GetFileNameWithoutExtension(f) : Path.GetFileName(f), parts[i], StringComparison.OrdinalIgnoreCase));
            }
            if (file == null) return null;
            if (s_Files.TryGetValue(file, out Object cached)) return cached;
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                // Only WAV data is read: FromWav finds no RIFF header in an ogg or mp3 file, so
                // such a clip keeps frequency 44100 and length 0, while Unity decodes all three.
                case ".wav": case ".ogg": case ".mp3":
                    asset = AudioClip.FromWav(name, File.ReadAllBytes(file));
                    break;
                case ".png": case ".jpg":
                    // Image files are never read: each gives a 1×1 texture, unlike Unity, which
                    // loads the real pixels and size.
                    asset = new Texture2D(1, 1) { name = name };
                    break;
                case ".guiskin":
                    asset = ScriptableObject.CreateInstance<GUISkin>();
                    asset.name = name;
                    break;
                default:
                    asset = new TextAsset(File.ReadAllBytes(file)) { name = name };
                    break;
            }
            return s_Files[file] = asset;
        }

        /// <summary>
        /// Empty here; Unity frees unreferenced assets and returns an operation to wait on.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return new StreamReader(new MemoryStream(m_Bytes), true).ReadToEnd(); } }
    }

    /// <summary>A sound asset: its name and length are known, its samples are not played.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency, length = (float)lengthSamples / frequency };
        }

        /// <summary>Reads the length from a RIFF/WAVE header (byte rate and data size).</summary>
        internal static AudioClip FromWav(string name, byte[] data)
        {
            var clip = new AudioClip { name = name, frequency = 44100 };
            if (data.Length >= 44 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF")
            {
                clip.frequency = BitConverter.ToInt32(data, 24);
                int byteRate = BitConverter.ToInt32(data, 28);
                int blockAlign = BitConverter.ToInt16(data, 32);
                for (int i = 12; i + 8 <= data.Length; i += 8 + BitConverter.ToInt32(data, i + 4))
                    if (Encoding.ASCII.GetString(data, i, 4) == "data")
                    {
                        int size = BitConverter.ToInt32(data, i + 4);
                        clip.samples = blockAlign > 0 ? size / blockAlign : 0;
                        clip.length = byteRate > 0 ? (float)size / byteRate : 0f;
                        break;
                    }
            }
            return clip;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Placeholder art is blank: every pixel is opaque white.</summary>
        public Color GetPixel(int x, int y) { return Color.white; }
    }

    public class RenderTexture : Texture { }

    /// <summary>A video asset: nothing is decoded; one that does not loop stops after its duration.</summary>
    public class MovieTexture : Texture
    {
        bool m_Playing;
        float m_Started;
        public bool isPlaying { get { return m_Playing && (loop || Time.unscaledTime - m_Started < duration); } }
        public bool loop { get; set; }
        public float duration { get; set; }
        public AudioClip audioClip { get; set; }
        public void Play() { m_Playing = true; m_Started = Time.unscaledTime; }
        public void Stop() { m_Playing = false; }
        /// <summary>
        /// Same as Stop here, so a later Play restarts the duration timer; Unity's Pause keeps the
        /// position and resumes from it.
        /// </summary>
        public void Pause() { m_Playing = false; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Rect textureRect { get { return rect; } }
        public Vector4 border { get; set; }
        /// <summary>
        /// The pivot argument is ignored and the sprite keeps no pivot, unlike Unity.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public int renderQueue;
        public Shader shader;
        /// <summary>
        /// Only color, render queue and shader are copied; values set with SetFloat are not, while
        /// Unity copies every property of the source.
        /// </summary>
        public Material(Material source) { color = source.color; renderQueue = source.renderQueue; shader = source.shader; }
        public Material(Shader shader) { this.shader = shader; }
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        public void SetFloat(string property, float value) { m_Floats[property] = value; }
        public float GetFloat(string property) { return m_Floats.TryGetValue(property, out float v) ? v : 0f; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Never null here: any name gives a new shader, whereas Unity returns null for a shader
        /// that does not exist.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Reads local files (file: URLs) at once; other URLs fail, as there is no network.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string url { get; }
        public string text { get; }
        public byte[] bytes { get; }
        public string error { get; }
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return false; } }

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring(7) : url.StartsWith("file:") ? url.Substring(5) : null;
            if (path != null && File.Exists(path))
            {
                bytes = File.ReadAllBytes(path);
                text = new StreamReader(new MemoryStream(bytes), true).ReadToEnd();
            }
            else
            {
                bytes = new byte[0];
                text = "";
                error = "Couldn't open " + url;
            }
        }
        public void Dispose() { }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, F = 102, H = 104, Mouse0 = 323, Mouse1 = 324 }

    public static class Input
    {
        internal static Vector3 s_MousePosition;
        internal static readonly bool[] s_NextButtons = new bool[3];
        static readonly bool[] s_Buttons = new bool[3], s_PrevButtons = new bool[3];
        internal static readonly HashSet<KeyCode> s_NextKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_PrevKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<string> s_NextButtonsByName = new HashSet<string>();

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static bool GetMouseButton(int button) { return s_Buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return s_Buttons[button] && !s_PrevButtons[button]; }
        public static bool GetMouseButtonUp(int button) { return !s_Buttons[button] && s_PrevButtons[button]; }
        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key) && !s_PrevKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_Keys.Contains(key) && s_PrevKeys.Contains(key); }
        /// <summary>
        /// Reads the host's set for the coming frame, not the per-frame snapshot, and a name that
        /// is not set up gives false, where Unity throws.
        /// </summary>
        public static bool GetButton(string buttonName) { return s_NextButtonsByName.Contains(buttonName); }
        public static bool anyKeyDown { get { return s_Keys.Except(s_PrevKeys).Any() || Enumerable.Range(0, 3).Any(GetMouseButtonDown); } }

        internal static void NextFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                s_PrevButtons[i] = s_Buttons[i];
                s_Buttons[i] = s_NextButtons[i];
            }
            s_PrevKeys = s_Keys;
            s_Keys = new HashSet<KeyCode>(s_NextKeys);
        }
        internal static void Reset()
        {
            s_MousePosition = Vector3.zero;
            for (int i = 0; i < 3; i++) s_NextButtons[i] = s_Buttons[i] = s_PrevButtons[i] = false;
            s_NextKeys.Clear(); s_Keys.Clear(); s_PrevKeys.Clear(); s_NextButtonsByName.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1366;
        public static int height { get; private set; } = 768;
        public static bool fullScreen { get; set; }
        public static void SetResolution(int w, int h, bool full)
        {
            width = w; height = h; fullScreen = full;
        }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static Texture2D texture { get; private set; }
        public static Vector2 hotspot { get; private set; }
        public static CursorMode mode { get; private set; }
        public static bool visible { get; set; } = true;
        public static void SetCursor(Texture2D tex, Vector2 hot, CursorMode cursorMode)
        {
            texture = tex; hotspot = hot; mode = cursorMode;
        }
        internal static void Reset() { texture = null; hotspot = Vector2.zero; mode = CursorMode.Auto; visible = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.LogHandler(message?.ToString() ?? "Null"); }
        public static void Log(object message, Object context) { Log(message); }
        /// <summary>
        /// Warnings and errors go through the same Log call with no severity, and context objects
        /// are dropped.
        /// </summary>
        public static void LogWarning(object message) { Log(message); }
        public static void LogWarning(object message, Object context) { Log(message); }
        public static void LogError(object message) { Log(message); }
        public static void LogError(object message, Object context) { Log(message); }
        public static void LogException(Exception e) { Engine.LogException(e); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        /// <summary>
        /// Draws nothing, unlike Unity's editor line.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// Arguments of these attributes are discarded and nothing reads them back, unlike Unity's
    /// attributes, which keep them in fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float h = 8) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int min = 3, int max = 3) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1;
        public RequireComponent(Type type) { m_Type0 = type; }
        public RequireComponent(Type type, Type type2) { m_Type0 = type; m_Type1 = type2; }
    }
}
