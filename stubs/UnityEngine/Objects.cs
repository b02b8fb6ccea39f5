// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and the coroutine yield types. No Unity runs here; this does the engine's part
// that the game relies on (hierarchy, lookups, life cycle, Invoke, coroutines, SendMessage,
// Instantiate, Destroy) and knows nothing of the game.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] internal readonly int id = ++lastId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal string objectName = "";

        public string name { get { return NameOf(); } set { Rename(value); } }

        internal virtual string NameOf() => objectName;
        internal virtual void Rename(string value) { objectName = value; }

        public int GetInstanceID() => id;

        // A destroyed object compares equal to null, as in Unity.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Cloner.Clone(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, t => { t.position = position; t.rotation = rotation; });

        public static void Destroy(Object obj, float t = 0f) => Engine.QueueDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target) => Engine.KeepOnLoad(target);

        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in Engine.LiveComponents(type)) return c;
            return null;
        }

        // The array's element type is the asked type, so "as Canvas[]" works as in Unity.
        public static Object[] FindSceneObjectsOfType(Type type)
        {
            var found = new List<Component>(Engine.LiveComponents(type));
            var array = (Object[])Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) array[i] = found[i];
            return array;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeFlag = true;
        [NonSerialized] internal bool template;
        [NonSerialized] internal Scene.Data scene;
        [NonSerialized] string tagName = "Untagged";

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool template)
        {
            objectName = name;
            this.template = template;
            // Every object gets a RectTransform, so GetComponent<RectTransform>() finds one on any
            // object. In Unity a new GameObject has a plain Transform, and only UI objects have a
            // RectTransform.
            AttachTransform(new RectTransform());
            if (!template) Engine.Register(this);
        }

        public Transform transform { get; private set; }

        /// <summary>
        /// Any string is accepted here, whereas Unity throws when the tag is not defined in its tag
        /// list.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value; } }

        public bool activeSelf => activeFlag;

        public bool activeInHierarchy =>
            activeFlag && !template && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy);

        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            if (value) Engine.AwakeTree(this);
        }

        void AttachTransform(Transform t)
        {
            t.gameObject = this;
            components.Add(t);
            transform = t;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T match) found.Add(match);
            return found.ToArray();
        }

        // The object itself is searched whatever its state; its children only while active.
        public T GetComponentInChildren<T>()
        {
            // Unity returns a component only from an active object, so it finds nothing on an
            // inactive one. Here the object's own components are found even then. A child is also
            // entered whenever its own flag is set, even if an ancestor is off.
            Component found = GetComponent(typeof(T));
            if (found != null) return (T)(object)found;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.activeSelf || child.gameObject.destroyed) continue;
                T inChild = child.gameObject.GetComponentInChildren<T>();
                if (inChild != null) return inChild;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (!template && c is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
                if (activeInHierarchy) Engine.Awake(mb);
            }
            return c;
        }

        // Calls the method on every script of this object; a missing receiver is an error, as in
        // Unity.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Reflect.CallMessage(mb, methodName, value))
                    received = true;
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// A tag that is not defined gives null here and an empty array in FindGameObjectsWithTag,
        /// unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.tagName == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.tagName == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform => owner.transform;
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        internal override string NameOf() => owner != null ? owner.name : objectName;
        internal override void Rename(string value)
        {
            if (owner != null) owner.name = value; else objectName = value;
        }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public void SendMessage(string methodName, object value = null) => owner.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;

        /// <summary>
        /// Setting enabled here only changes the flag, while Unity calls the script's OnEnable or
        /// OnDisable when it switches.
        /// </summary>
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation
        {
            target = this, method = methodName, due = Time.time + time, frame = Engine.frame
        });

        public void CancelInvoke(string methodName) =>
            Engine.invokes.RemoveAll(i => i.target == (object)this && i.method == methodName);

        /// <summary>
        /// Nothing checks that the object is active: this stub starts the coroutine anyway, while
        /// Unity logs an error and does not start it on an inactive object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            Engine.Resume(c);
            return c;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        [NonSerialized] internal MonoBehaviour owner;
        [NonSerialized] internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        [NonSerialized] internal object waitingFor;
        [NonSerialized] internal float resumeAt;
        [NonSerialized] internal int frame;
        [NonSerialized] internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A yield that holds the coroutine while keepWaiting is true, checked each frame.
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
}
