// Stand-in for the engine's copying behind Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject) { ((ScriptableObject)copy).awoken = false; ScriptableObject.Awaken((ScriptableObject)copy); }
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Loop.Suspended++;
            try
            {
                root = CopyTree(go, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Value is Component) Remap(pair.Value, map);
                root.name = go.name + "(Clone)";
                Transform src = go.transform, dst = root.transform;
                root.asset = false;
                Loop.AddRoot(root);
                dst.localPosition = src.position;
                dst.localRotation = src.rotation;
            }
            finally
            {
                Loop.Suspended--;
            }
            Loop.SyncTree(root);
            return original is GameObject ? (Object)root : map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true);
            go.activeFlag = src.activeFlag;
            go.layer = src.layer;
            go.tag = src.tag;
            go.placeholder = src.placeholder;
            go.prefabPath = src.prefabPath;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            Transform from = src.transform;
            if (from.GetType() != typeof(Transform)) go.AddComponent(from.GetType());
            Transform to = go.transform;
            CopyFields(from, to, typeof(Transform));
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[from] = to;
            if (parent != null)
            {
                go.asset = false;
                to.parentTransform = parent;
                parent.children.Add(to);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)c.ShallowCopy();
                copy.owner = go;
                copy.awoken = copy.onEnabled = copy.started = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in from.children) CopyTree(child.gameObject, to, map);
            return go;
        }

        static void CopyFields(object from, object to, Type stopAt)
        {
            for (Type t = from.GetType(); t != null && t != stopAt; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, f.GetValue(from));
        }

        static readonly HashSet<Type> engineTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        static void Remap(Object copy, Dictionary<Object, Object> map)
        {
            for (Type t = copy.GetType(); t != null && !engineTypes.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fields of the stand-ins hold what Unity keeps in native, serialized state.
                    bool serialized = t.Assembly == typeof(Object).Assembly || SceneLoader.IsSerialized(f);
                    object value = f.GetValue(copy);
                    object mapped = CopyValue(value, f.FieldType, map, serialized, 0);
                    if (!ReferenceEquals(mapped, value)) f.SetValue(copy, mapped);
                }
        }

        // Serialized [Serializable] objects are copied deeply, as Unity's serializer does.
        static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, bool serialized, int depth)
        {
            if (value == null) return null;
            Object uo = value as Object;
            if ((object)uo != null)
            {
                Object copy;
                return map.TryGetValue(uo, out copy) ? copy : value;
            }
            // Past nesting depth 10 the value is shared with the original instead of copied;
            // Unity's serializer stops at that depth and leaves deeper fields unserialized.
            if (depth > 10 || value is string || value is Delegate) return value;
            // Listeners added at run time are not serialized: the copy's event starts empty.
            if (value is UnityEngine.Events.UnityEvent) return Activator.CreateInstance(value.GetType(), true);
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum) return value;
            // Arrays and lists are copied item by item even in fields Unity would not serialize;
            // Unity's copy leaves such fields at their initial values instead.
            if (type.IsArray)
            {
                var array = (Array)value;
                Type element = type.GetElementType();
                var copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), element, map, serialized, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType)
            {
                Type definition = type.GetGenericTypeDefinition();
                if (definition == typeof(List<>))
                {
                    var copy = (IList)Activator.CreateInstance(type);
                    Type element = type.GetGenericArguments()[0];
                    foreach (object item in (IList)value) copy.Add(CopyValue(item, element, map, serialized, depth + 1));
                    return copy;
                }
                // Dictionaries and hash sets, which Unity never serializes, come out as new
                // collections holding the same entries rather than at their initial values.
                if (definition == typeof(Dictionary<,>) || definition == typeof(HashSet<>))
                    return Activator.CreateInstance(type, value);
            }
            if (serialized && !type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace != "System"
                && !typeof(IEnumerable).IsAssignableFrom(type))
            {
                object copy = CloneObject(value);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(copy);
                        object m = CopyValue(v, f.FieldType, map, true, depth + 1);
                        if (!ReferenceEquals(m, v)) f.SetValue(copy, m);
                    }
                return copy;
            }
            return value;
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object CloneObject(object value) { return memberwiseClone.Invoke(value, null); }
    }
}
