// Stand-in for the Unity engine (not Unity's code): Time, Input, Screen, Application, Debug, PlayerPrefs,
// JsonUtility, WaitForSeconds, AsyncOperation and SceneManager. The host sets time, input and the network.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Unlike Unity, where these are read-only and advanced by the engine, here they are plain
        /// fields that change only when the host assigns them.
        /// </summary>
        public static float time, deltaTime;
        public static float timeScale = 1f;
    }

    public enum KeyCode { Escape, Menu }

    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held, pressed, down;
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();

        // Host side: the finger touches the screen at a point, moves while held, and lifts.
        public static void Press(float x, float y) { mousePosition = new Vector3(x, y, 0); held = true; pressed = true; }
        public static void Move(float x, float y) { mousePosition = new Vector3(x, y, 0); }
        public static void Release() { held = false; }
        public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

        internal static void BeginFrame()
        {
            down = pressed; pressed = false;
            keys.Clear(); keys.UnionWith(pendingKeys); pendingKeys.Clear();
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && (held || down); }
        /// <summary>
        /// A key counts only in the one frame after PressKey, since BeginFrame clears it; Unity's
        /// GetKey stays true for every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed unless the host assigns them; Unity reports the device's real screen size.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public enum RuntimePlatform { Android }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath = ".";
        /// <summary>
        /// Always Android here, where Unity reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool quitRequested;
        /// <summary>
        /// Only logs the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// Only sets quitRequested; Unity's Quit ends the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    public static class PlayerPrefs
    {
        static string loadedFrom;
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Prefs()
        {
            if (loadedFrom != FilePath)
            {
                loadedFrom = FilePath;
                prefs.Clear();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        prefs[p[0]] = p[1] == "i" ? (object)int.Parse(p[2], CultureInfo.InvariantCulture) : p[2];
                    }
            }
            return prefs;
        }

        static void Set(string key, object value)
        {
            Prefs()[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        public static bool HasKey(string key) { return Prefs().ContainsKey(key); }
        public static int GetInt(string key) { return Prefs().TryGetValue(key, out var v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static string GetString(string key) { return Prefs().TryGetValue(key, out var v) && v is string s ? s : ""; }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    // Public fields of [Serializable] classes; a field holding a UnityEngine.Object is written as its instance id.
    public static class JsonUtility
    {
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            // Only public instance fields are taken; Unity also writes and reads private fields
            // marked SerializeField.
            return t.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false));
        }

        public static string ToJson(object obj)
        {
            var sb = new StringBuilder();
            Write(sb, obj, obj.GetType());
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object v, Type t)
        {
            if (typeof(Object).IsAssignableFrom(t)) sb.Append("{\"instanceID\":").Append(v is Object o && o ? o.GetInstanceID() : 0).Append('}');
            else if (t == typeof(string)) sb.Append(JsonSerializer.Serialize((string)v ?? ""));
            else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (t.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (t.IsArray)
            {
                sb.Append('[');
                var a = (Array)v ?? Array.CreateInstance(t.GetElementType(), 0);
                for (int i = 0; i < a.Length; i++) { if (i > 0) sb.Append(','); Write(sb, a.GetValue(i), t.GetElementType()); }
                sb.Append(']');
            }
            else
            {
                // A nested object is written whether or not its type is Serializable, unlike
                // Unity, which skips fields of non-serializable types.
                sb.Append('{');
                bool first = true;
                foreach (var f in Fields(t))
                {
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append('"').Append(f.Name).Append("\":");
                    Write(sb, v == null ? null : f.GetValue(v), f.FieldType);
                }
                sb.Append('}');
            }
        }

        public static T FromJson<T>(string json)
        {
            using (var doc = JsonDocument.Parse(json)) return (T)Read(doc.RootElement, typeof(T));
        }

        static object Read(JsonElement e, Type t)
        {
            if (typeof(Object).IsAssignableFrom(t)) return Object.FindInstance(e.GetProperty("instanceID").GetInt32());
            if (t == typeof(string)) return e.GetString();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t.IsArray)
            {
                var items = e.EnumerateArray().ToList();
                var a = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(Read(items[i], t.GetElementType()), i);
                return a;
            }
            object obj = Activator.CreateInstance(t, true);
            foreach (var f in Fields(t))
                if (e.TryGetProperty(f.Name, out var p)) f.SetValue(obj, Read(p, f.FieldType));
            return obj;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal int scene;
        public float progress;
        public bool isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        // Host side: the build's scene table, the builders the host has, and the scene loaded now.
        public static string[] sceneNames = new string[0];
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        public static int activeScene = -1;
        static AsyncOperation pending;

        public static void LoadScene(int sceneBuildIndex) { pending = new AsyncOperation { scene = sceneBuildIndex, progress = 0.9f }; }
        /// <summary>
        /// mode is ignored: an Additive load still replaces the current scene here, where Unity
        /// keeps the scenes already loaded.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(Array.IndexOf(sceneNames, sceneName)); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return pending = new AsyncOperation { scene = sceneBuildIndex };
        }

        // Called at the end of each frame: an asynchronous load rises by steps, then the scene is swapped.
        internal static void Advance()
        {
            if (pending == null) return;
            if (pending.progress < 0.9f) { pending.progress = Math.Min(0.9f, pending.progress + 0.3f); return; }
            var op = pending;
            pending = null;
            op.progress = 1f;
            op.isDone = true;
            Load(op.scene);
        }

        public static void Load(int index)
        {
            if (!builders.TryGetValue(index, out var build))
            {
                Debug.Log("Scene " + index + " (" + (index >= 0 && index < sceneNames.Length ? sceneNames[index] : "?") + ") was requested; this player has no builder for it yet.");
                return;
            }
            Engine.Unload();
            activeScene = index;
            Debug.Log("Loaded scene " + index + " " + sceneNames[index]);
            build();
        }
    }
}
