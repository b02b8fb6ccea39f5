// Stand-in for the Unity engine's Resources, Instantiate and PlayerPrefs. Prefabs are plain data:
// Resources/<path>.json beside the program, or a file in the same folder whose "paths" names the
// path, holding a tree of objects with their components and field values. Instantiate makes a deep
// copy whose references inside the copy point into the copy, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        // The template outside the scene (Instantiate makes the live copy); null where there is
        // no file, as in Unity.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!loaded.TryGetValue(path, out GameObject template))
            {
                string file = FindFile(path);
                if (file == null) return null;
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                    template = Build(doc.RootElement, Path.GetFileName(path));
                loaded[path] = template;
            }
            return systemTypeInstance.IsInstanceOfType(template) ? template : null;
        }

        /// <summary>
        /// Does nothing and returns nothing, so loaded templates stay in the cache. Unity frees
        /// unreferenced assets and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        static string FindFile(string path)
        {
            string file = Path.Combine(Root, path + ".json");
            if (File.Exists(file)) return file;
            string folder = Path.GetDirectoryName(file);
            string name = Path.GetFileName(path);
            if (!Directory.Exists(folder)) return null;
            foreach (string shared in Directory.GetFiles(folder, "*.json").OrderBy(f => f, StringComparer.Ordinal))
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(shared)))
                    if (doc.RootElement.TryGetProperty("paths", out JsonElement paths) &&
                        paths.EnumerateArray().Any(p => p.GetString() == name))
                        return shared;
            return null;
        }

        // The root is named after the file, as a prefab is.
        static GameObject Build(JsonElement root, string name)
        {
            var fields = new List<KeyValuePair<Component, JsonElement>>();
            GameObject top = BuildObject(root, null, fields, name);
            foreach (KeyValuePair<Component, JsonElement> entry in fields)
                foreach (JsonProperty field in entry.Value.EnumerateObject())
                    SetMember(entry.Key, field.Name, field.Value, top);
            return top;
        }

        static GameObject BuildObject(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> fields, string name = null)
        {
            var go = new GameObject(name ?? e.GetProperty("name").GetString(), true);
            if (e.TryGetProperty("active", out JsonElement active)) go.activeFlag = active.GetBoolean();
            if (e.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (parent != null) go.transform.SetParent(parent, false);
            if (e.TryGetProperty("components", out JsonElement components))
                foreach (JsonProperty c in components.EnumerateObject())
                {
                    Type type = ComponentType(c.Name);
                    Component component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
                    fields.Add(new KeyValuePair<Component, JsonElement>(component, c.Value));
                }
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) BuildObject(child, go.transform, fields);
            return go;
        }

        static Type ComponentType(string name)
        {
            if (types.TryGetValue(name, out Type type)) return type;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in SafeTypes(assembly))
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return types[name] = t;
            throw new UnityException("No component type named " + name);
        }

        static IEnumerable<Type> SafeTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        static void SetMember(Component target, string name, JsonElement value, GameObject root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo field = t.GetField(name, flags);
                if (field != null) { field.SetValue(target, Convert(value, field.FieldType, root)); return; }
                PropertyInfo property = t.GetProperty(name, flags);
                if (property != null && property.CanWrite) { property.SetValue(target, Convert(value, property.PropertyType, root)); return; }
            }
            throw new UnityException(target.GetType().Name + " has no field " + name);
        }

        // A path from the prefab's root for objects and components, numbers, booleans and strings
        // as such, arrays of those; art (sprites, clips) becomes a blank placeholder.
        static object Convert(JsonElement value, Type type, GameObject root)
        {
            if (type.IsArray)
            {
                JsonElement[] items = value.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], type.GetElementType(), root), i);
                return array;
            }
            if (type == typeof(GameObject)) return Find(root, value.GetString());
            if (typeof(Component).IsAssignableFrom(type))
                return Find(root, value.GetString()).GetComponent(type) ?? throw new UnityException("No " + type.Name + " on " + value);
            if (typeof(Object).IsAssignableFrom(type))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = value.ToString();
                return asset;
            }
            if (type == typeof(Vector2) || type == typeof(Vector3))
            {
                float[] v = value.EnumerateArray().Select(n => n.GetSingle()).ToArray();
                var vector = new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
                return type == typeof(Vector2) ? (object)(Vector2)vector : vector;
            }
            if (type.IsEnum) return Enum.Parse(type, value.GetString());
            if (type == typeof(string)) return value.GetString();
            if (type == typeof(bool)) return value.GetBoolean();
            return System.Convert.ChangeType(value.GetDouble(), type);
        }

        static GameObject Find(GameObject root, string path)
        {
            if (path == "") return root;
            Transform t = root.transform.Find(path);
            if (t == null) throw new UnityException("No object " + path + " under " + root.name);
            return t.gameObject;
        }

        internal static void Reset() => loaded.Clear();
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Action<Transform> place)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            place?.Invoke(copy.transform);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            Engine.AwakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go.activeFlag = source.activeFlag;
            map[source] = go;
            if (parent != null) go.transform.SetParent(parent, false);
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var added = (Component)Activator.CreateInstance(c.GetType(), true);
                added.gameObject = go;
                go.components.Add(added);
                if (added is MonoBehaviour mb) Engine.behaviours.Add(mb);
                map[c] = added;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        // Unity copies the serialized fields: the engine's own state, and the public fields of
        // scripts.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    // Private fields of game scripts are skipped even when marked
                    // [SerializeField], though Unity copies those.
                    if (t.Assembly != typeof(Object).Assembly && !f.IsPublic) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object inCopy) ? inCopy : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference, such as a Dictionary or an instance of a plain [Serializable]
            // class, is passed over unchanged, so the original and the copy share one instance.
            // Unity deep-copies serializable classes and leaves fields it cannot serialize at the
            // copy's initial value.
            return value;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static bool dirty;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            dirty = true;
        }

        public static bool HasKey(string key) => values.ContainsKey(key);

        internal static void Reload()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath))
                : new Dictionary<string, int>();
            dirty = false;
        }

        // Written at the end of each frame that changed a value, so a restart finds it.
        internal static void Flush()
        {
            if (!dirty) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
            dirty = false;
        }
    }
}
