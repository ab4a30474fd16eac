// Stand-in for Unity's static services: Time, Application, Screen, Input, Debug, PlayerPrefs,
// Resources, Cursor, Random, GUI, SystemInfo, the inspector attributes the scripts carry, and
// Android's Java bridge (which does nothing here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static int sFrame;
        /// <summary>
        /// Each frame lasts a fixed unscaledDeltaTime, one sixtieth of a second unless set, scaled
        /// by timeScale, whereas Unity measures the real time between frames.
        /// </summary>
        public static float deltaTime => timeScale * unscaledDeltaTime;
        public static float unscaledDeltaTime { get; set; } = 1f / 60f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This is the summed frame steps, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        /// <summary>
        /// This equals time and is never reset when a scene loads, unlike Unity.
        /// </summary>
        public static float timeSinceLevelLoad => time;
        public static int frameCount => sFrame;
        internal static void Advance() { sFrame++; time += deltaTime; unscaledTime += unscaledDeltaTime; }
        internal static void Reset() { sFrame = 0; time = 0; unscaledTime = 0; timeScale = 1f; }
    }

    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, Android, IPhonePlayer, WindowsEditor }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string message, string stack, LogType type) => logMessageReceived?.Invoke(message, stack, type);
        /// <summary>A path in the project's folder, the one that holds StreamingAssets.</summary>
        internal static string ProjectPath(params string[] parts) =>
            System.IO.Path.Combine(System.IO.Path.GetDirectoryName(streamingAssetsPath), System.IO.Path.Combine(parts));

        /// <summary>The stand-in is the host the game runs inside, as the editor is.</summary>
        public static bool isEditor { get; set; } = true;
        /// <summary>
        /// This is always true, even where Unity would give false outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; set; } = "1.0.0";
        /// <summary>
        /// This is always LinuxPlayer whatever the host, where Unity reports the real platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// This is the working directory, not the game's data folder as in Unity.
        /// </summary>
        public static string dataPath => Directory.GetCurrentDirectory();
        public static string persistentDataPath
        {
            get
            {
                // This is a folder under the working directory, created on each read, rather than
                // Unity's per-user location.
                string path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>The project's StreamingAssets folder, found from the working or program folder upwards.</summary>
        public static string streamingAssetsPath
        {
            get
            {
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                        if (Directory.Exists(Path.Combine(dir.FullName, "StreamingAssets")))
                            return Path.Combine(dir.FullName, "StreamingAssets");
                return Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
            }
        }
        /// <summary>
        /// This only sets a flag for the host loop, where a Unity player closes.
        /// </summary>
        public static void Quit() => Engine.sQuitRequested = true;
        /// <summary>
        /// The address is logged, not opened in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        /// <summary>
        /// This is a fixed list of two modes, not the monitor's own modes as Unity reports.
        /// </summary>
        public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        internal static void Reset() => SetResolution(1920, 1080, false);
    }

    public struct Touch
    {
        public Vector2 position;
        public int fingerId;
        public TouchPhase phase;
        public TouchType type;
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum TouchType { Direct, Indirect, Stylus }

    public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }
    public static class SystemInfo
    {
        public static OperatingSystemFamily operatingSystemFamily =>
            OperatingSystem.IsWindows() ? OperatingSystemFamily.Windows : OperatingSystem.IsMacOS() ? OperatingSystemFamily.MacOSX
            : OperatingSystem.IsLinux() ? OperatingSystemFamily.Linux : OperatingSystemFamily.Other;
        public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
        public static string deviceName => Environment.MachineName;
        /// <summary>A hash of the machine and user names: the same on each run on one machine.</summary>
        public static string deviceUniqueIdentifier => Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(
            System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }

    /// <summary>Immediate-mode GUI: nothing is drawn, no button is ever clicked, text is left as given.</summary>
    public static class GUI
    {
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) => false;
        public static string TextArea(Rect position, string text) => text;
    }

    /// <summary>Keys, axes and the mouse are set by the example or a test with the Set* calls.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>(), sDown = new HashSet<KeyCode>(), sUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> sPressed = new HashSet<KeyCode>(), sReleased = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> sAxes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// There are never touches here, so GetTouch is never meaningful.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int i) => default;
        public static bool anyKey => sHeld.Count > 0;
        public static bool anyKeyDown => sDown.Count > 0;
        static string[] sJoysticks = new string[0];
        public static string[] GetJoystickNames() => (string[])sJoysticks.Clone();
        public static void SetJoystickNames(params string[] names) => sJoysticks = names ?? new string[0];

        public static void SetKey(KeyCode key, bool held)
        {
            if (held && !sHeld.Contains(key)) sPressed.Add(key);
            if (!held && sHeld.Contains(key)) sReleased.Add(key);
        }
        public static void SetAxis(string axis, float value) => sAxes[axis] = value;
        internal static void BeginFrame()
        {
            sDown.Clear(); sUp.Clear();
            foreach (KeyCode k in sPressed) { sHeld.Add(k); sDown.Add(k); }
            foreach (KeyCode k in sReleased) { sHeld.Remove(k); sUp.Add(k); }
            sPressed.Clear(); sReleased.Clear();
        }
        internal static void Clear() { sHeld.Clear(); sDown.Clear(); sUp.Clear(); sPressed.Clear(); sReleased.Clear(); sAxes.Clear(); }

        public static bool GetKey(KeyCode k) => sHeld.Contains(k);
        public static bool GetKeyDown(KeyCode k) => sDown.Contains(k);
        public static bool GetKeyUp(KeyCode k) => sUp.Contains(k);
        public static bool GetKey(string k) => Enum.TryParse(k, true, out KeyCode c) && GetKey(c);
        public static bool GetKeyDown(string k) => Enum.TryParse(k, true, out KeyCode c) && GetKeyDown(c);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        // A button or an axis named in ProjectSettings/InputManager.asset goes with the keys given
        // there; an axis a test or the example sets (a pad stick) keeps that value.
        static readonly List<(string name, KeyCode negative, KeyCode positive)> sVirtual = ReadAxes();
        static List<(string, KeyCode, KeyCode)> ReadAxes()
        {
            string file = Application.ProjectPath("ProjectSettings", "InputManager.asset");
            var axes = new List<(string, KeyCode, KeyCode)>();
            if (!System.IO.File.Exists(file)) return axes;
            string name = null, negative = "";
            foreach (string line in System.IO.File.ReadAllLines(file))
            {
                string[] pair = line.Trim().TrimStart('-', ' ').Split(':', 2);
                if (pair.Length < 2) continue;
                string value = pair[1].Trim();
                if (pair[0] == "m_Name") name = value;
                else if (pair[0] == "negativeButton") negative = value;
                else if (pair[0] == "positiveButton" && name != null) axes.Add((name, ButtonKey(negative), ButtonKey(value)));
            }
            return axes;
        }
        // "left", "right", "up" and "down" are the arrows; other names are the KeyCode's, spaced.
        static KeyCode ButtonKey(string name) =>
            new[] { "left", "right", "up", "down" }.Contains(name) ? Enum.Parse<KeyCode>(name + "Arrow", true)
            : Enum.TryParse(name.Replace(" ", ""), true, out KeyCode key) ? key : KeyCode.None;
        public static bool GetButtonDown(string b) => sVirtual.Any(a => a.name == b && (GetKeyDown(a.negative) || GetKeyDown(a.positive)));
        /// <summary>
        /// An axis name that is neither set nor in InputManager.asset gives 0 here, where Unity
        /// throws. Key axes jump straight to -1, 0 or 1 with no smoothing.
        /// </summary>
        public static float GetAxis(string axis) => sAxes.TryGetValue(axis, out float v) ? v
            : sVirtual.Where(a => a.name == axis).Sum(a => (GetKey(a.positive) ? 1f : 0f) - (GetKey(a.negative) ? 1f : 0f));
        /// <summary>
        /// This is the same as GetAxis, and GetAxis here has no smoothing.
        /// </summary>
        public static float GetAxisRaw(string axis) => GetAxis(axis);
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context object is ignored in these overloads.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception e) => Write(LogType.Exception, e);
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float t) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c, float t) { }

        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : $"[{type}] {text}");
            Application.RaiseLog(text, message is Exception e ? e.StackTrace ?? "" : "", type);
        }
    }

    /// <summary>Saved to PlayerPrefs.txt in persistentDataPath, one key a line.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> sValues;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, string> Values
        {
            get
            {
                if (sValues != null) return sValues;
                sValues = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) sValues[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return sValues;
            }
        }
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + Uri.EscapeDataString(p.Value)));
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static string GetString(string key, string fallback = "") => Values.TryGetValue(key, out string v) ? v : fallback;
        /// <summary>
        /// Every set writes the whole file at once, where Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static int GetInt(string key, int fallback = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : fallback;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static float GetFloat(string key, float fallback = 0f) => Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : fallback;
        public static void SetFloat(string key, float value) => SetString(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        /// <summary>Forgets the loaded values so the next read comes from the file, as a new start does.</summary>
        public static void Reload() => sValues = null;
    }

    /// <summary>Art is not shipped: every load gives a blank placeholder of the asked type, named after its path.</summary>
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> sLoaded = new Dictionary<(string, Type), Object>();
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(GameObject));
        /// <summary>
        /// A path with no asset gives a named blank placeholder, never null as Unity would, and it
        /// is cached per path and type.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (sLoaded.TryGetValue((path, type), out Object o) && o != null) return o;
            return sLoaded[(path, type)] = TextFile(path, type) ?? Placeholder(Path.GetFileName(path), type);
        }

        /// <summary>A TextAsset is read from the project's Resources/ folder (path plus .json, .txt or .bytes).</summary>
        static Object TextFile(string path, Type type)
        {
            if (type != typeof(TextAsset)) return null;
            string folder = Application.ProjectPath("Resources");
            foreach (string ext in new[] { ".json", ".txt", ".bytes" })
            {
                string file = Path.Combine(folder, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
        /// <summary>
        /// These always return an empty array, even where Unity would find assets.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
        public static Object[] LoadAll(string path) => new Object[0];
        public static void UnloadUnusedAssets() { }

        internal static Object Placeholder(string name, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                var go = new GameObject(name);
                Engine.Objects.Remove(go);
                Engine.Assets.Add(go);
                return go;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = (GameObject)Placeholder(name, typeof(GameObject));
                return go.GetComponent(type) ?? go.AddComponent(type);
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }

    public enum CursorMode { Auto, ForceSoftware }
    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        public static Texture2D texture { get; private set; }
        /// <summary>
        /// The hotspot and mode are ignored; the texture is only stored.
        /// </summary>
        public static void SetCursor(Texture2D tex, Vector2 hotspot, CursorMode mode) => texture = tex;
    }

    public static class Random
    {
        static System.Random sRandom = new System.Random();
        /// <summary>
        /// A seed gives System.Random's sequence, so the numbers differ from Unity's for the same
        /// seed.
        /// </summary>
        public static void InitState(int seed) => sRandom = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : sRandom.Next(min, max);
        public static float Range(float min, float max) => min + (float)sRandom.NextDouble() * (max - min);
        public static float value => (float)sRandom.NextDouble();
        public static Vector2 insideUnitCircle
        {
            get { float a = Range(0f, 2 * Mathf.PI), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); }
        }
    }

    /// <summary>
    /// None of these attributes stores its arguments, and nothing reads them.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
    public class MultilineAttribute : Attribute { }
    public class ContextMenu : Attribute { public ContextMenu(string n) { } }
    public class ExecuteInEditMode : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type a, Type b) { } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    /// <summary>There is no Android here: calls do nothing and reads give the default.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public T GetStatic<T>(string fieldName) => default(T);
        public void CallStatic(string methodName, params object[] args) { }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
