// Stand-in of the Unity engine for this build (not Unity): time, input, logging, application, saved
// preferences, resources and scenes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        private static double sTime;

        public static float deltaTime { get; private set; }
        /// <summary>
        /// Returns the raw deltaTime, where Unity's smoothDeltaTime is a smoothed average over
        /// recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get { return Engine.FixedStep; } }
        public static float time { get { return (float)sTime; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            sTime += dt;
            frameCount++;
        }
    }

    public enum KeyCode { None, A, D, S, W }

    /// <summary>Keys and mouse as the host feeds them, for one frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> sKeys = new HashSet<KeyCode>();
        private static bool sMouseDown, sMouse, sMouseUp;

        public static Vector3 mousePosition { get; set; }
        public static bool anyKeyDown { get { return sKeys.Count > 0 || sMouseDown; } }
        /// <summary>
        /// GetKey makes the same test as GetKeyDown, and EndFrame clears the set, so both are true
        /// only for the frame after PressKey, while Unity's GetKey stays true as long as the key is
        /// held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return sKeys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return sKeys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && sMouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && sMouse; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && sMouseUp; }

        /// <summary>The host presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { sKeys.Add(key); }

        /// <summary>The host sets the mouse button state for the next frame.</summary>
        public static void SetMouse(bool down, bool held, bool up)
        {
            sMouseDown = down;
            sMouse = held;
            sMouseUp = up;
        }

        internal static void EndFrame()
        {
            sKeys.Clear();
            sMouseDown = sMouseUp = false;
        }
    }

    /// <summary>Writes to standard output.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        private static string sDataPath = Path.Combine(Path.GetTempPath(), "racer-data");

        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground;

        public static string persistentDataPath
        {
            get { return sDataPath; }
            set
            {
                sDataPath = value;
                Directory.CreateDirectory(value);
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static void Quit() { Engine.Quit(); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    /// <summary>Kept in a file under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> sValues;
        private static string sLoadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (sValues == null || sLoadedFrom != FilePath)
                {
                    sLoadedFrom = FilePath;
                    sValues = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) sValues[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return sValues;
            }
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        /// <summary>
        /// Empty because Set already writes the file on each change, while Unity keeps changes in
        /// memory until Save or quit.
        /// </summary>
        public static void Save() { }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text) { this.text = text; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    /// <summary>Blank placeholder art: a name and nothing to draw.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    /// <summary>The game's Resources folder, copied beside the build, and the prefabs the host registers.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> sRegistered = new Dictionary<string, Object>();

        public static void Register(string path, Object obj) { sRegistered[path] = obj; }

        public static Object Load(string path)
        {
            if (sRegistered.TryGetValue(path, out Object found)) return found;
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (File.Exists(basePath + ".txt")) return new TextAsset(File.ReadAllText(basePath + ".txt")) { name = name };
            if (File.Exists(basePath + ".png")) return new Texture2D(1, 1) { name = name };
            if (File.Exists(basePath + ".mat")) return new Material { name = name };
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Only ever 0.9 or 1, while Unity's progress climbs from 0 as the scene loads.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0.9f; } }
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads the scene the host registered under that name: at the end of the frame the old
    /// scene's objects go (those kept by DontDestroyOnLoad stay) and the new ones are built; isDone turns
    /// true in the next frame, once they have had Awake and Start.</summary>
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.LoadSceneAsync(sceneName, op);
            return op;
        }
    }
}
