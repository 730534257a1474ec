// Stand-in of the Unity engine (not Unity's code): the frame loop that a host steps, messages,
// Time, Input, Debug, Application and Screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: Step runs one frame of Time.deltaTime, Reset unloads the scene.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> scripts = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        /// <summary>Tweens and video players; each says whether it goes on.</summary>
        internal static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        internal static double time;
        internal static int frameCount;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Step()
        {
            frameCount++;
            time += Time.deltaTime;
            var running = scripts.Cast<MonoBehaviour>().ToArray();
            foreach (var script in running.Where(s => Live(s) && !s.started))
            {
                script.started = true;
                Send(script, "Start", null);
            }
            // Each script gets FixedUpdate and then Update before the next script does, once per
            // frame. Unity runs every FixedUpdate, on its own fixed step, before any Update.
            foreach (var script in running)
            {
                if (Live(script) && script.started) Send(script, "FixedUpdate", null);
                if (Live(script) && script.started) Send(script, "Update", null);
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && coroutine.frame < frameCount && time >= coroutine.resumeAt - 1e-6) coroutine.MoveNext();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var ticker in tickers.ToArray())
            {
                if (!ticker()) tickers.Remove(ticker);
            }
            foreach (var obj in destroyQueue.ToArray()) DestroyNow(obj);
            destroyQueue.Clear();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Step();
        }

        /// <summary>Throws the whole scene away, as loading another scene would, and resets the clock and input.</summary>
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            scripts.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            tickers.Clear();
            time = 0;
            frameCount = 0;
            Input.EndFrame();
            Input.held.Clear();
            Application.Reset();
            AssetBundle.UnloadAllAssetBundles(true);
        }

        static bool Live(MonoBehaviour s) => !s.destroyed && s.awoken && s.enabled && s.gameObject.activeInHierarchy;

        internal static void Wake(MonoBehaviour script)
        {
            if (!script.awoken)
            {
                script.awoken = true;
                Send(script, "Awake", null);
            }
            if (script.enabled && !script.enableSent && !script.destroyed && script.gameObject.activeInHierarchy)
            {
                script.enableSent = true;
                Send(script, "OnEnable", null);
            }
        }

        internal static void SetEnabled(MonoBehaviour script, bool on)
        {
            if (on) Wake(script);
            else if (script.enableSent)
            {
                script.enableSent = false;
                Send(script, "OnDisable", null);
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (was == go.activeInHierarchy) return;
            if (was) Deactivate(go);
            else Activate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var script in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (go.activeInHierarchy) Wake(script);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (var script in go.components.OfType<MonoBehaviour>().ToArray()) Deactivate(script);
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                go.transform.parent?.children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour script && component.gameObject.activeInHierarchy) Deactivate(script);
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else obj.destroyed = true;
        }

        static void Deactivate(MonoBehaviour script)
        {
            SetEnabled(script, false);
            coroutines.ForEach(c => c.done |= c.owner == script);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (var component in go.components.ToArray()) DestroyComponent(component);
            objects.Remove(go);
            go.destroyed = true;
        }

        static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour script && script.awoken) Send(script, "OnDestroy", null);
            coroutines.ForEach(c => c.done |= c.owner == component);
            scripts.Remove(component);
            component.destroyed = true;
        }

        /// <summary>Calls the named method of any access, logging what it throws as the console would.</summary>
        internal static void Send(object target, string name, object value)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != null && t != typeof(Object); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 s here, while Unity's deltaTime is the measured frame
        /// time scaled by timeScale. This stub keeps timeScale, but it changes nothing.
        /// </summary>
        public const float deltaTime = 0.02f;
        public static float time => (float)Engine.time;
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        Return = 13,
        Space = 32,
        F = 102,
        Z = 122,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        /// <summary>The characters typed this frame; the host sets it.</summary>
        public static string inputString { get; set; } = "";
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        public static bool GetKey(KeyCode key) => pressed.Contains(key) || held.Contains(key);

        public static float GetAxisRaw(string axisName)
        {
            // Only Horizontal, from the arrow keys, is supported, and any other name gives 0.
            // Unity throws for an axis not set up in the Input Manager, and its default Horizontal
            // also reads A and D.
            if (axisName != "Horizontal") return 0;
            return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
        }

        /// <summary>Host: the key goes down in the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        /// <summary>Host: the key stays down until Release.</summary>
        public static void Hold(KeyCode key) => held.Add(key);

        public static void Release(KeyCode key) => held.Remove(key);

        internal static void EndFrame()
        {
            pressed.Clear();
            inputString = "";
        }
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);

        public static void Log(object message, Object context) => Write(LogType.Log, message);

        public static void LogWarning(object message) => Write(LogType.Warning, message);

        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));

        public static void LogError(object message) => Write(LogType.Error, message);

        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);

        static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Report(text, stackTrace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>Set by the host before the game starts.</summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "persistentData");

        /// <summary>Host: true once Quit has been called.</summary>
        public static bool isQuitting { get; private set; }

        /// <summary>
        /// Only records the call and logs it, and the program goes on running, where a Unity player
        /// would close.
        /// </summary>
        public static void Quit()
        {
            isQuitting = true;
            Debug.Log("Application.Quit");
        }

        internal static void Report(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        internal static void Reset()
        {
            logMessageReceived = null;
            isQuitting = false;
            SceneManagement.SceneManager.activeScene = "";
            Time.timeScale = 1;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields here, while Unity's width and height are read-only and
        /// report the actual window.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }
}
