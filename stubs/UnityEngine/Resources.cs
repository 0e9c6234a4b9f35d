// Stand-in for UnityEngine.Resources (Unity engine): TextAssets from the data files copied beside the program
// (Resources/<path>.<any extension>); any other asset, or a path with no file, is a blank placeholder of the asked
// type. A placeholder prefab (GameObject) is not in the scene and holds whatever component is asked of it.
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

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
                return file == null ? null : Cached(path, typeof(TextAsset), () => new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)));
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

        public static T GetBuiltinResource<T>(string path) where T : Object
        {
            return (T)Cached("builtin:" + path, typeof(T), () => Placeholder(typeof(T), Path.GetFileNameWithoutExtension(path)));
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var pair in new List<KeyValuePair<string, Object>>(loaded))
                if (ReferenceEquals(pair.Value, assetToUnload)) loaded.Remove(pair.Key);
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { finished = true }; }

        internal static void Reset() { loaded.Clear(); }

        static Object Cached(string path, Type type, Func<Object> make)
        {
            string key = type.FullName + ":" + path.ToLowerInvariant();
            Object o;
            if (!loaded.TryGetValue(key, out o) || o == null) loaded[key] = o = make();
            return o;
        }

        static GameObject Prefab(string path)
        {
            return (GameObject)Cached(path, typeof(GameObject), () => new GameObject(LastName(path), true) { placeholder = true });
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

        // The data file for a resource path, any extension; names are matched without regard to case, as Unity does.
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
