// Stand-in for UnityEngine (engine core): Time, Input, Screen, Camera, Application, PlayerPrefs, Resources, Debug, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        // every frame is one fixed step of 0.02 s
        const float step = 0.02f;
        static double now;
        public static float time => (float)now;
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = step;
            now += Math.Round(step, 6);
        }
        internal static void Reset()
        {
            now = 0;
            deltaTime = 0;
            frameCount = 0;
        }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, Home = 278 }
    public enum TouchPhase { Began }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // the host sets keys and touches; they hold for one frame
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Touch[] touches = new Touch[0];

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        public static void SetKeyDown(KeyCode key) => keys.Add(key);
        public static void SetTouch(Vector2 screenPos) => touches = new[] { new Touch { position = screenPos, phase = TouchPhase.Began } };
        internal static void Clear()
        {
            keys.Clear();
            touches = new Touch[0];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed portrait here, whatever the host; Unity reports the actual screen
        /// or window size.
        /// </summary>
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
    }

    // orthographic, looking along +z, rotation ignored
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor = new Color(0, 0, 0);
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                var all = Engine.SceneObjects().Where(t => t.gameObject.activeInHierarchy).Select(t => t.gameObject.Get(typeof(Camera)) as Camera).Where(c => c != null && c.enabled).ToList();
                // Unity returns the first enabled camera tagged MainCamera, or null. This stub
                // also accepts a camera named Main Camera, then falls back to any enabled camera,
                // and then creates a Main Camera object with a Camera component.
                return all.FirstOrDefault(c => c.CompareTag("MainCamera") || c.name == "Main Camera") ?? all.FirstOrDefault()
                    ?? GameObject.Find("Main Camera").GetComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// The platform is always Android here, while Unity reports the one the game runs on.
        /// </summary>
        public static RuntimePlatform platform { get; } = RuntimePlatform.Android;
        public static string identifier { get; } = "com.example.game";

        public static void Quit() => Engine.quit = true;
        /// <summary>
        /// The URL is only reported here; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Engine.Report("OpenURL " + url);
        // no rendering: the capture is only reported
        public static void CaptureScreenshot(string filename) => Engine.Report("CaptureScreenshot " + filename);
    }

    // kept in a file under persistentDataPath, written on each change
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        internal static string loadedFrom;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != File)
                {
                    loadedFrom = File;
                    values.Clear();
                    if (System.IO.File.Exists(File))
                        foreach (var line in System.IO.File.ReadAllLines(File))
                        {
                            int i = line.IndexOf('\t');
                            if (i > 0) values[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
                        }
                }
                return values;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
        static void Set(string key, string value)
        {
            Values[key] = value;
            // Every set writes the whole file at once here, whereas Unity keeps changes in memory
            // until Save or quit.
            Save();
        }
        static string Get(string key) => Values.TryGetValue(key, out var v) ? v : null;

        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetString(string key, string value) => Set(key, value);
        /// <summary>
        /// Values are kept as text here, so GetInt parses a value stored with SetString and
        /// GetString returns an int's digits; Unity returns the default when the stored type
        /// differs.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key), out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;
        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, Values.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Engine.Resource(path, typeof(T));
        public static T[] LoadAll<T>(string path) where T : Object => Engine.ResourceList(path, typeof(T)).Cast<T>().ToArray();
        /// <summary>
        /// Nothing is unloaded in this stub; the returned operation stands for no work.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    // the game's log is dropped: the player's output is Engine.reports and Engine.errors
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    // src imports the namespace and calls nothing in it
    public static class SceneManager
    {
    }
}
