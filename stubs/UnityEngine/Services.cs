// Stand-in for Unity's runtime services: Time, Input, Application, Screen, Debug, PlayerPrefs, JsonUtility, WWW,
// asset bundles (folders), assets (text read from files; sprites, clips and prefabs blank), audio, camera, scenes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        private static double s_Time;
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; private set; }
        public static float time => (float)s_Time;
        public static int frameCount { get; private set; }
        internal static int FrameRate => Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;

        internal static void Advance()
        {
            // Each frame advances by a fixed step of timeScale over the frame rate, such as 1/30 s
            // at the default; Unity measures the real elapsed time.
            deltaTime = timeScale / FrameRate;
            s_Time += deltaTime;
            frameCount++;
        }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static Vector2 s_Mouse;
        internal static bool s_Pressed, s_WasPressed, s_Down, s_Up;
        internal static Vector3 s_Acceleration = new Vector3(0, 0, -1);
        internal static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition => s_Mouse;
        public static Vector3 acceleration => s_Acceleration;
        public static Touch[] touches => s_Touches;
        /// <summary>
        /// Only button 0 is simulated; other buttons always read false, while Unity reports them.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && s_Pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;

        internal static void BeginFrame() { s_Down = s_Pressed && !s_WasPressed; s_Up = !s_Pressed && s_WasPressed; }
        internal static void EndFrame() { s_WasPressed = s_Pressed; }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, WebGLPlayer }
    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, German, Russian, French, Japanese, Korean, Unknown }
    public enum ThreadPriority { Low, BelowNormal, Normal, High }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; }
        /// <summary>
        /// Always reports Android, whatever machine runs it.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string persistentDataPath => Path.Combine(AppContext.BaseDirectory, "PersistentData");

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "zh": return SystemLanguage.Chinese;
                    case "en": return SystemLanguage.English;
                    case "de": return SystemLanguage.German;
                    case "ru": return SystemLanguage.Russian;
                    case "fr": return SystemLanguage.French;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void RegisterLogCallback(LogCallback handler) { logMessageReceived += handler; }
        /// <summary>
        /// Only logs; Unity opens the address.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        internal static void Log(string message, string stackTrace, LogType type) => logMessageReceived?.Invoke(message, stackTrace, type);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed 640 by 1136 size; Unity reports the real screen.
        /// </summary>
        public static int width => 640;
        public static int height => 1136;
    }

    public static class Debug
    {
        static void Write(object message, LogType type, string stackTrace = "")
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Log(text, stackTrace, type);
        }
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception e) => Write(e.GetType().Name + ": " + e.Message, LogType.Exception, e.StackTrace);
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> s_Values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                    s_Values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;

        /// <summary>
        /// Each SetInt rewrites the file at once; Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Only public fields and properties are filled; Unity's JsonUtility also fills private
        /// fields marked SerializeField and ignores properties.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, s_Options);
    }

    public class AsyncOperation
    {
        internal int m_DoneFrame;
        internal AsyncOperation() { m_DoneFrame = Time.frameCount + 1; }
        public bool isDone => Time.frameCount >= m_DoneFrame;
    }

    public class WWW
    {
        private static readonly HttpClient s_Client = new HttpClient();
        private readonly Task<string> m_Task;
        public WWW(string url) { m_Task = s_Client.GetStringAsync(url); }
        public bool isDone => m_Task.IsCompleted;
        public string error => m_Task.IsFaulted ? m_Task.Exception.InnerException.Message : null;
        public string text => m_Task.IsCompletedSuccessfully ? m_Task.Result : "";
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
    }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class AssetBundleManifest : Object { }

    /// <summary>A bundle is a folder under StreamingAssets whose files are its assets, found by name.</summary>
    public class AssetBundle : Object
    {
        private readonly string m_Path;
        private readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
        private AssetBundle(string path) { m_Path = path; name = Path.GetFileName(path); }

        public static AssetBundle LoadFromFile(string path)
        {
            if (Directory.Exists(path)) return new AssetBundle(path);
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { m_Path = path };

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => new AssetBundleRequest { asset = LoadAsset(name, typeof(T)) };

        /// <summary>
        /// The argument is ignored: only the cache is cleared, and assets already handed out stay
        /// alive, while Unity destroys them when true is passed.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { m_Assets.Clear(); }

        Object LoadAsset(string assetName, Type type)
        {
            if (m_Assets.TryGetValue(type.Name + "/" + assetName, out var asset)) return asset;
            if (type == typeof(TextAsset))
            {
                string file = Directory.GetFiles(m_Path, assetName + ".*").FirstOrDefault();
                if (file == null) return null;
                asset = new TextAsset { text = File.ReadAllText(file) };
            }
            else if (type == typeof(GameObject))
            {
                var go = new GameObject(assetName, true);
                Type project = AppDomain.CurrentDomain.GetAssemblies().Where(a => a != typeof(Object).Assembly)
                    .Select(a => a.GetType(assetName, false)).FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t));
                if (project != null) go.AddBare(project);
                asset = go;
            }
            else asset = (Object)Activator.CreateInstance(type, true);
            asset.name = assetName;
            return m_Assets[type.Name + "/" + assetName] = asset;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal string m_Path;
        private AssetBundle m_Bundle;
        public AssetBundle assetBundle => isDone ? m_Bundle ?? (m_Bundle = AssetBundle.LoadFromFile(m_Path)) : null;
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float pitch { get; set; } = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Camera : Behaviour
    {
        private static Camera s_Main;
        /// <summary>
        /// Creates a camera when none exists; Unity returns null when no camera is tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => s_Main ?? (s_Main = new GameObject("Main Camera").AddComponent<Camera>());
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
    }

    public class PolygonCollider2D : Behaviour
    {
        public Vector2[] points { get; set; } = new Vector2[0];
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen origin is the bottom left; world origin is the screen's centre.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera is ignored and the call always returns true.
            Vector3 world = new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, 0) - rect.position;
            Vector3 s = rect.lossyScale;
            localPoint = new Vector2(s.x == 0 ? 0 : world.x / s.x, s.y == 0 ? 0 : world.y / s.y);
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>
        /// Loads nothing and leaves every object alive; Unity's Single mode destroys the current
        /// scene's objects.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => new AsyncOperation();
    }
}
