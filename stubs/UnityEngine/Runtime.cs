// A plain stand-in for the game engine's runtime: the frame loop (Engine, for the host and tests),
// Time, Input, Screen, Application, PlayerPrefs, Resources, scene loading, Debug, the script
// attributes and the Android bridge types (never reached off Android).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static string pendingScene;
        internal static int frameCount;
        internal static float realTime;
        static double fixedTime;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static Action<string> SceneBuilder;

        public static List<GameObject> Roots()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in objects)
                if (!go.destroyed && go.transform.parentT == null && !go.prefab) roots.Add(go);
            return roots;
        }

        public static void Frame(float seconds)
        {
            frameCount++;
            realTime += seconds;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            fixedTime += Time.deltaTime;
            // Catch-up fixed steps are not capped, so one long frame runs every step it owes,
            // while Unity limits them by its maximum allowed timestep.
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                float dt = Time.deltaTime;
                // Time.time keeps the frame's value during FixedUpdate, where Unity returns the
                // fixed-step time inside it.
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                CheckTriggers();
                Time.deltaTime = dt;
            }
            SendAll("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                GameObject go = c.owner.gameObject;
                if (c.owner.destroyed || go != null && !go.activeInHierarchy) c.done = true;
                else if (Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            SendAll("LateUpdate");
            ProcessDestroys();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject root in Roots())
                    if (!root.keep) DestroyNow(root);
                Cleanup();
                SceneBuilder?.Invoke(scene);
            }
            Input.keysDown.Clear();
        }

        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            pendingDestroys.Clear();
            coroutines.Clear();
            touching.Clear();
            pendingScene = null;
            fixedTime = realTime = 0;
            Resources.Clear();
            Time.timeScale = 1;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Input.Clear();
            PlayerPrefs.Forget();
        }

        /// <summary>
        /// Only OnApplicationQuit and pending destroys run, whereas Unity also sends OnDisable and
        /// OnDestroy to every live object on quit.
        /// </summary>
        public static void Quit()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && mb.live) Call(mb, "OnApplicationQuit");
            ProcessDestroys();
        }

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.live && !mb.started)
                    {
                        mb.started = any = true;
                        Call(mb, "Start");
                    }
                }
            }
        }

        static void SendAll(string method)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && mb.live && mb.started) Call(mb, method);
        }

        internal static void Call(MonoBehaviour mb, string name, Collider2D arg = null)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                Type[] args = arg == null ? Type.EmptyTypes : new[] { typeof(Collider2D) };
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(mb, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // the object just became active in the hierarchy: Awake and OnEnable down the tree
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Wake(mb);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.self && go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                StopCoroutines(mb);
                Sleep(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.self) Deactivate(child.gameObject);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour mb)
        {
            if (!mb.live) return;
            mb.live = false;
            Call(mb, "OnDisable");
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)mb) c.done = true;
        }

        internal static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    // a coroutine waiting for this one goes on at once
                    foreach (Coroutine waiting in coroutines.ToArray())
                        if (waiting.wait == c && !waiting.done) Step(waiting);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frameCount;
            if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time >= c.until;
                case Coroutine n: return n.done;
                case AsyncOperation a: return a.isDone;
                default: return frameCount > c.frame;
            }
        }

        static void ProcessDestroys()
        {
            while (pendingDestroys.Count > 0)
            {
                Object[] list = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            Cleanup();
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.InScene) Deactivate(go);
                var gos = new List<GameObject>();
                go.Collect(gos);
                foreach (GameObject g in gos)
                {
                    foreach (Component c in g.components)
                    {
                        if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                }
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject?.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Cleanup()
        {
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        // box colliders that start to overlap after a fixed step, one of them a trigger
        static void CheckTriggers()
        {
            var boxes = new List<(BoxCollider2D col, Vector2 min, Vector2 max)>();
            foreach (Component c in components)
            {
                if (c is BoxCollider2D b && b.enabled && b.gameObject.InScene)
                {
                    Rigidbody2D body = b.GetComponent<Rigidbody2D>();
                    if (body != null && !body.simulated) continue;
                    Vector3 lo = new Vector3(b.offset.x - b.size.x / 2, b.offset.y - b.size.y / 2);
                    Vector3 hi = new Vector3(b.offset.x + b.size.x / 2, b.offset.y + b.size.y / 2);
                    Physics.WorldBox(b.transform, lo, hi, out Vector3 min, out Vector3 max);
                    boxes.Add((b, min, max));
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var a = boxes[i];
                    var b = boxes[j];
                    if (!a.col.isTrigger && !b.col.isTrigger) continue;
                    if (a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y)
                    {
                        now.Add((a.col, b.col));
                        if (!touching.Contains((a.col, b.col))) entered.Add((a.col, b.col));
                    }
                }
            }
            touching = now;
            foreach (var (a, b) in entered)
            {
                SendTrigger(a.gameObject, b);
                SendTrigger(b.gameObject, a);
            }
        }

        static void SendTrigger(GameObject go, Collider2D other)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, "OnTriggerEnter2D", other);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 with no setter, while Unity's value can be changed.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1;
        public static float time { get; internal set; }
    }

    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static bool fingerDown;
        static Vector2 fingerPosition;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 acceleration { get; set; }
        /// <summary>
        /// At most one finger is ever reported, where Unity tracks several touches.
        /// </summary>
        public static int touchCount => fingerDown ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return new Touch { position = fingerPosition };
        }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static void SetTouch(Vector2 position)
        {
            fingerDown = true;
            fingerPosition = position;
        }

        public static void ClearTouches() => fingerDown = false;

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void Clear()
        {
            fingerDown = false;
            acceleration = Vector3.zero;
            keysDown.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1920 by 1080, whatever the real display or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android }

    public static class Application
    {
        static string dataPath;

        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer :
            OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// The folder sits under the user's home and is created on every read, and this stub lets
        /// it be set, which Unity's read-only property does not.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                    dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".biketrial");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Forget() => store = null;

        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        static void Set<T>(Dictionary<string, T> dict, string key, T value)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
            dict[key] = value;
            // Each set writes the whole file at once, whereas Unity keeps changes in memory until
            // Save or quit.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(Data.ints, key, value);
        public static void SetFloat(string key, float value) => Set(Data.floats, key, value);
        public static void SetString(string key, string value) => Set(Data.strings, key, value);

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, JsonOptions));
    }

    public class TextAsset : Object
    {
        internal byte[] data;

        public byte[] bytes => (byte[])data.Clone();
        public string text => System.Text.Encoding.UTF8.GetString(data);
    }

    public class ResourceRequest : AsyncOperation
    {
        internal string path;
        internal Type type;

        public Object asset => isDone ? Resources.Load(path, type) : null;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static void Register(string path, Object asset)
        {
            registered[path] = asset;
            if (asset is GameObject go)
            {
                go.prefab = true;
                var gos = new List<GameObject>();
                go.Collect(gos);
                foreach (GameObject g in gos)
                    foreach (Component c in g.components)
                        if (c is MonoBehaviour mb)
                        {
                            Engine.StopCoroutines(mb);
                            mb.live = false;
                        }
            }
        }

        internal static void Clear()
        {
            registered.Clear();
            loaded.Clear();
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object asset))
                return type.IsInstanceOfType(asset) ? asset : null;
            if (loaded.TryGetValue((path, type), out asset)) return asset;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string stem = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            string[] files = Array.FindAll(Directory.GetFiles(dir, stem + ".*"), f => Path.GetFileNameWithoutExtension(f) == stem);
            string png = Array.Find(files, f => f.EndsWith(".png")), other = Array.Find(files, f => !f.EndsWith(".png"));
            // A sprite gets only the image size from the header; no pixels are loaded.
            if (png != null && type.IsAssignableFrom(typeof(Sprite)))
            {
                // a PNG keeps its width and height, big-endian, at bytes 16..23
                byte[] head = new byte[24];
                using (FileStream s = File.OpenRead(png)) s.ReadExactly(head);
                int w = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
                int h = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
                asset = new Sprite { name = stem, rect = new Rect(0, 0, w, h) };
            }
            else if (files.Length > 0 && type.IsAssignableFrom(typeof(TextAsset)))
                asset = new TextAsset { name = stem, data = File.ReadAllBytes(other ?? png) };
            loaded[(path, type)] = asset;
            return asset;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object =>
            new ResourceRequest { path = path, type = typeof(T), readyFrame = Engine.frameCount + 1 };

        /// <summary>
        /// Nothing is unloaded, and the operation counts as done in the same frame.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { readyFrame = Engine.frameCount };
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        /// <summary>
        /// Empty body: nothing is drawn.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className) { throw new NotSupportedException("Android only"); }
        public void Call(string methodName, params object[] args) { }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => default;
        public T GetStatic<T>(string fieldName) => default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The switch happens at the end of the current Frame call through SceneBuilder, with no
        /// check that the scene exists, where Unity logs an error for an unknown scene and keeps
        /// the current one.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
