// Stand-in for the Unity engine's player loop: the objects of the loaded scenes, Awake, Start,
// Update, LateUpdate, FixedUpdate and OnGUI, Invoke, coroutines, deferred Destroy, scene loads,
// and errors logged without stopping the frame. No Unity runs here; hosts (the example and the
// tests) drive frames through EngineHost, which the game never calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour target;
            internal string method;
            internal float due;
            internal int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static int frame;

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            roots.Add(go);
            go.scene = SceneManager.sceneForNewObjects;
        }

        internal static IEnumerable<Component> LiveComponents(Type type)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        // Awakes the scripts of an object and its children that have become active.
        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Awake(mb);
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        // Unity logs an exception thrown by a script and goes on with the frame.
        internal static void Call(MonoBehaviour mb, string message)
        {
            try { Reflect.CallMessage(mb, message, null, true); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null)) destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.Root().gameObject.scene = SceneManager.keptScene;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                objects.Remove(go);
                roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
                invokes.RemoveAll(i => i.target == (object)mb);
            }
            c.destroyed = true;
        }

        internal static void Resume(Coroutine c)
        {
            c.frame = frame;
            try
            {
                while (c.stack.Count > 0)
                {
                    IEnumerator top = c.stack.Peek();
                    if (!top.MoveNext()) { c.stack.Pop(); continue; }
                    object yielded = top.Current;
                    if (yielded is IEnumerator nested) { c.stack.Push(nested); continue; }
                    c.waitingFor = yielded;
                    if (yielded is WaitForSeconds wait) c.resumeAt = Time.time + wait.seconds;
                    return;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitingFor)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        static void Pass(string message, Func<MonoBehaviour, bool> filter)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb) && filter(mb)) Call(mb, message);
        }

        internal static void Step(float dt)
        {
            frame++;
            Time.Advance(dt);

            // Start runs before the first Update, also for scripts created by another Start.
            for (int round = 0; round < 100; round++)
            {
                MonoBehaviour[] fresh = behaviours.Where(mb => !mb.started && mb.awoken && Runs(mb)).ToArray();
                if (fresh.Length == 0) break;
                foreach (MonoBehaviour mb in fresh)
                    if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start"); }
            }

            Pass("FixedUpdate", mb => mb.started);
            Pass("Update", mb => mb.started);

            foreach (Invocation i in invokes.Where(i => i.due <= Time.time && i.frame < frame).OrderBy(i => i.due).ToArray())
            {
                if (!invokes.Remove(i) || !i.target) continue;
                try { Reflect.CallMessage(i.target, i.method, null, true); }
                catch (Exception e) { Debug.LogException(e); }
            }

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (c.frame < frame && Ready(c)) Resume(c);
            }

            Pass("LateUpdate", mb => mb.started);
            Pass("OnGUI", mb => mb.started);
            GUILayout.EndFrame();
            Input.EndFrame();

            foreach (KeyValuePair<Object, float> entry in destroyQueue.ToArray())
                if (entry.Value <= Time.time)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.Key);
                }
            SceneManager.LoadPending();
            // This stub flushes saved data at the end of every frame, whereas Unity writes
            // PlayerPrefs only on PlayerPrefs.Save or when the application quits.
            PlayerPrefs.Flush();
        }

        internal static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            objects.Clear();
            roots.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            frame = 0;
        }
    }

    // Finds methods by name as Unity's messages do: public or private, declared on the type or a
    // base type.
    internal static class Reflect
    {
        static readonly Dictionary<string, MethodInfo[]> cache = new Dictionary<string, MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            if (cache.TryGetValue(key, out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1));
            return cache[key] = list.ToArray();
        }

        // Calls the method taking the value, or taking nothing; false when there is neither.
        internal static bool CallMessage(MonoBehaviour target, string name, object value, bool noArgumentOnly = false)
        {
            MethodInfo chosen = null;
            foreach (MethodInfo m in Methods(target.GetType(), name))
            {
                ParameterInfo[] p = m.GetParameters();
                if (p.Length == 1 && !noArgumentOnly &&
                    (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value)))
                { chosen = m; break; }
                if (p.Length == 0 && chosen == null) chosen = m;
            }
            if (chosen == null) return false;
            try { chosen.Invoke(target, chosen.GetParameters().Length == 1 ? new[] { value } : null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }
    }

    public static class Time
    {
        static float timeValue, delta, realTime, scale = 1f;

        public static float time => timeValue;
        public static float deltaTime => delta;
        public static float realtimeSinceStartup => realTime;
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

        internal static void Advance(float dt)
        {
            delta = dt * scale;
            timeValue += delta;
            realTime += dt;
        }

        internal static void Reset()
        {
            timeValue = delta = realTime = 0f;
            scale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Write("Log", message);

        public static void LogError(object message) => EngineHost.Write("Error", message);

        /// <summary>
        /// This is internal here, while Unity's Debug.LogException is public.
        /// </summary>
        internal static void LogException(Exception exception)
        {
            EngineHost.Write("Error", exception.GetType().Name + ": " + exception.Message);
            Console.Error.WriteLine(exception);
        }
    }

    public enum RuntimePlatform
    {
        /// <summary>
        /// Only two platforms exist in this stub; Unity's RuntimePlatform has many more.
        /// </summary>
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        // The game is an Android game, so the stand-in player reports Android.
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>
        /// In this stub it is a field that defaults to "save" and is set by EngineHost.Reset;
        /// Unity's persistentDataPath is a read-only property that gives a platform folder.
        /// </summary>
        internal static string persistentDataPath = "save";
    }

    public static class Screen
    {
        /// <summary>
        /// The stub's screen size is fixed at 1080 by 1920 pixels, whereas Unity reports the size
        /// of the actual display or window.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Input
    {
        static bool pressed;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 can ever be down in this stub, and only during the frame after
        /// EngineHost.Click, whereas Unity reports every mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;

        internal static void Click(Vector3 at)
        {
            mousePosition = at;
            pressed = true;
        }

        internal static void EndFrame() => pressed = false;
    }

    // For hosts only (the example and the tests): the game never calls these.
    public static class EngineHost
    {
        static readonly List<string> log = new List<string>();
        static readonly List<string> errors = new List<string>();

        // What Debug wrote (also to the console), and the errors among it.
        public static IReadOnlyList<string> Log => log;
        public static IReadOnlyList<string> Errors => errors;

        internal static void Write(string kind, object message)
        {
            string line = "[" + Time.time.ToString("F2") + "] " + message;
            log.Add(line);
            if (kind == "Error") errors.Add(line);
            Console.WriteLine(kind == "Error" ? line.Insert(line.IndexOf(']') + 2, "ERROR ") : line);
        }

        // Starts afresh, as after a restart (what was saved is written first): no objects, time 0,
        // the first scene loaded and saved data under dataPath.
        public static void Reset(string firstScene, string dataPath)
        {
            PlayerPrefs.Flush();
            Engine.Reset();
            Time.Reset();
            Random.Reset();
            SceneManager.Reset(firstScene);
            Social.Reset();
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Reload();
            log.Clear();
            errors.Clear();
        }

        // Runs frames of dt seconds (unscaled) until the given time has passed.
        public static void Run(float seconds, float dt = 0.02f)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / dt - 1e-4));
            for (int i = 0; i < frames; i++) Engine.Step(dt);
        }

        // A left click at a screen point during the next frame.
        public static void Click(Vector3 screenPoint) => Input.Click(screenPoint);

        // GUILayout.Button with this label answers true once, at the next OnGUI.
        public static void PressButton(string label) => GUILayout.pressed.Add(label);

        // Text typed into the GUILayout text field that follows the label.
        public static void Type(string label, string text) => GUILayout.typed[label] = text;

        // The scenes loaded so far, in order.
        public static IReadOnlyList<string> ScenesLoaded => SceneManager.history;
    }
}
