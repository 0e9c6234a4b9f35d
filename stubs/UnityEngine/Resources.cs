// Stand-in for UnityEngine.Resources: data files beside the program; other assets are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
                return file == null ? null : Cached(path, typeof(TextAsset), () => new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)));
            if (typeof(ScriptableObject).IsAssignableFrom(type) && file != null && string.Equals(Path.GetExtension(file), ".json", StringComparison.OrdinalIgnoreCase))
                return Cached(path, type, () => Asset(type, Path.GetFileNameWithoutExtension(file), File.ReadAllText(file)));
            if (type == typeof(Object) || type == typeof(GameObject)) return Prefab(path);
            if (typeof(Component).IsAssignableFrom(type)) return Prefab(path).GetComponent(type);
            return Cached(path, type, () => Placeholder(type, LastName(path)));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = new List<T>();
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                string dir = FindPath(path, true);
                if (dir != null)
                    foreach (string file in Directory.GetFiles(dir))
                    {
                        if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                        string name = Path.GetFileNameWithoutExtension(file);
                        found.Add((T)(Object)Cached(path.TrimEnd('/') + "/" + name, typeof(TextAsset), () => new TextAsset(name, File.ReadAllBytes(file))));
                    }
            }
            return found.ToArray();   // no art is shipped: a sheet of sprites holds none
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject root in Loop.Roots.ToArray()) Collect(root, found);
            foreach (Object o in new List<Object>(loaded.Values))
            {
                if (o == null) continue;
                if (o is GameObject) Collect((GameObject)o, found);
                else if (o is T && !found.Contains((T)o)) found.Add((T)o);
            }
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found) where T : Object
        {
            if (go.destroyed) return;
            if (go is T) found.Add((T)(Object)go);
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed && c is T && !found.Contains((T)(Object)c)) found.Add((T)(Object)c);
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, found);
        }

        public static T GetBuiltinResource<T>(string path) where T : Object
        {
            return (T)Cached("builtin:" + path, typeof(T), () => Placeholder(typeof(T), Path.GetFileNameWithoutExtension(path)));
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var pair in new List<KeyValuePair<string, Object>>(loaded))
                if (ReferenceEquals(pair.Value, assetToUnload)) loaded.Remove(pair.Key);
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void Reset() { loaded.Clear(); }

        static Object Cached(string path, Type type, Func<Object> make)
        {
            string key = type.FullName + ":" + path.ToLowerInvariant();
            Object o;
            if (!loaded.TryGetValue(key, out o) || o == null) loaded[key] = o = make();
            return o;
        }

        // A loaded asset's null arrays, lists and nested objects are made as a scene's are.
        static Object Asset(Type type, string name, string json)
        {
            ScriptableObject so;
            Loop.Suspended++;
            try
            {
                so = ScriptableObject.Create(type);
            }
            finally
            {
                Loop.Suspended--;
            }
            so.name = name;
            JsonUtility.FromJsonOverwrite(json, so);
            SceneLoader.FillPlain(so);
            if (Loop.Suspended == 0) ScriptableObject.Awaken(so);
            return so;
        }

        static GameObject Prefab(string path)
        {
            return (GameObject)Cached(path, typeof(GameObject), () => new GameObject(LastName(path), true) { placeholder = true, prefabPath = path });
        }

        sealed class HeldValue { internal Type type; internal string field; internal object value; }
        static readonly Dictionary<string, List<HeldValue>> held = new Dictionary<string, List<HeldValue>>(StringComparer.OrdinalIgnoreCase);

        internal static void DeclareHeld(string path, Type type, string field, object value)
        {
            List<HeldValue> values;
            if (!held.TryGetValue(path, out values)) held[path] = values = new List<HeldValue>();
            values.Add(new HeldValue { type = type, field = field, value = value });
        }

        internal static Type HeldType(string path, Type asked)
        {
            List<HeldValue> values;
            if (path != null && held.TryGetValue(path, out values))
                foreach (HeldValue v in values)
                    if (asked.IsAssignableFrom(v.type)) return v.type;
            return asked;
        }

        internal static void SetHeldValues(string path, Component component)
        {
            List<HeldValue> values;
            if (path == null || !held.TryGetValue(path, out values)) return;
            foreach (HeldValue v in values)
                if (v.type.IsInstanceOfType(component)) SceneLoader.SetField(component, v.field, v.value);
        }

        internal static Object Placeholder(Type type, string name)
        {
            Object o;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.Create(type);
            else if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        static string LastName(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        // Names match without regard to case, as in Unity.
        static string FindFile(string path)
        {
            string dir = FindPath(Path.GetDirectoryName(path.Replace('\\', '/')) ?? "", true);
            if (dir == null) return null;
            string name = LastName(path);
            foreach (string file in Directory.GetFiles(dir))
                if (!file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)
                    && string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)) return file;
            return null;
        }

        static string FindPath(string path, bool directory)
        {
            string current = Root;
            if (!Directory.Exists(current)) return null;
            foreach (string part in path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string next = null;
                foreach (string d in Directory.GetDirectories(current))
                    if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }
    }
}
