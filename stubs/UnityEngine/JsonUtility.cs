// Stand-in for UnityEngine.JsonUtility (Unity engine): JSON through System.Text.Json with Unity's serializer rules:
// fields only (public, or non-public with [SerializeField]; not static, readonly or [NonSerialized]), base class
// fields first, enums as numbers, arrays and List<T>, nested [Serializable] classes and structs (a null one is written
// as a default instance), UnityEngine.Object references as {"instanceID":n}; dictionaries, properties and other
// types are left out. Nesting stops at 10 levels, as in Unity. FillNullFields gives Resources what Unity guarantees
// of a loaded asset: no serialized string, array, list or nested [Serializable] object is null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            Type type = obj.GetType();
            if (type.IsPrimitive || type == typeof(string) || type.IsEnum || IsList(type)) return "{}";
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                WriteObject(writer, obj, type, 0);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            Type type = typeof(T);
            if (type.IsPrimitive || type == typeof(string) || type.IsEnum || IsList(type) || type.IsAbstract)
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                return (T)ReadObject(doc.RootElement, type, null, 0);
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException("objectToOverwrite");
            if (string.IsNullOrEmpty(json)) return;
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                ReadObject(doc.RootElement, objectToOverwrite.GetType(), objectToOverwrite, 0);
            }
        }

        internal static void FillNullFields(object obj) { FillNullFields(obj, obj.GetType(), 0); }

        static void FillNullFields(object obj, Type type, int depth)
        {
            foreach (FieldInfo f in Fields(type))
            {
                Type ft = f.FieldType;
                if (typeof(Object).IsAssignableFrom(ft) || ft.IsPrimitive || ft.IsEnum) continue;
                if (depth >= MaxDepth && ft != typeof(string)) continue;
                object value = f.GetValue(obj);
                if (value == null)
                {
                    if (ft == typeof(string)) value = "";
                    else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                    else value = NewInstance(ft);
                    f.SetValue(obj, value);
                }
                if (IsList(ft))
                {
                    Type et = ElementType(ft);
                    if (IsSimple(et) || typeof(Object).IsAssignableFrom(et)) continue;
                    var list = (IList)value;
                    for (int i = 0; i < list.Count; i++)
                    {
                        object item = list[i] ?? NewInstance(et);
                        FillNullFields(item, et, depth + 1);
                        list[i] = item;
                    }
                }
                else if (ft != typeof(string))
                {
                    FillNullFields(value, ft, depth + 1);
                    if (ft.IsValueType) f.SetValue(obj, value);
                }
            }
        }

        // ---- which fields Unity serializes

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> Fields(Type type)
        {
            lock (fieldCache)
            {
                List<FieldInfo> list;
                if (fieldCache.TryGetValue(type, out list)) return list;
                list = new List<FieldInfo>();
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
                foreach (Type t in chain)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        if (!Serializable(f.FieldType, true)) continue;
                        list.Add(f);
                    }
                }
                fieldCache[type] = list;
                return list;
            }
        }

        static bool IsList(Type t)
        {
            return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        }

        static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

        static bool IsSimple(Type t) { return t.IsPrimitive || t.IsEnum || t == typeof(string); }

        static bool Serializable(Type t, bool allowList)
        {
            if (IsSimple(t) || typeof(Object).IsAssignableFrom(t)) return true;
            if (IsList(t)) return allowList && (!t.IsArray || t.GetArrayRank() == 1) && Serializable(ElementType(t), false);
            if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || t == typeof(object)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // ---- writing

        static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            if (obj == null) obj = NewInstance(type);
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(type))
            {
                if (depth >= MaxDepth && !IsSimple(f.FieldType)) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object value, Type type, int depth)
        {
            if (type == typeof(string)) { w.WriteStringValue((string)value ?? ""); return; }
            if (type == typeof(bool)) { w.WriteBooleanValue((bool)value); return; }
            if (type == typeof(float) || type == typeof(double))
            {
                double d = Convert.ToDouble(value);
                if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteNumberValue(0);
                else if (type == typeof(float)) w.WriteNumberValue((float)value);
                else w.WriteNumberValue(d);
                return;
            }
            if (type.IsEnum) { w.WriteNumberValue(Convert.ToInt64(value)); return; }
            if (type == typeof(ulong)) { w.WriteNumberValue((ulong)value); return; }
            if (type == typeof(char)) { w.WriteNumberValue((char)value); return; }
            if (type.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(value)); return; }
            if (typeof(Object).IsAssignableFrom(type))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", (Object)value ? ((Object)value).GetInstanceID() : 0);
                w.WriteEndObject();
                return;
            }
            if (IsList(type))
            {
                Type et = ElementType(type);
                w.WriteStartArray();
                if (value != null)
                    foreach (object item in (IEnumerable)value) WriteValue(w, item, et, depth);
                w.WriteEndArray();
                return;
            }
            WriteObject(w, value, type, depth);
        }

        // ---- reading

        static object NewInstance(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }

        static object ReadObject(JsonElement e, Type type, object target, int depth)
        {
            object obj = target ?? NewInstance(type);
            if (e.ValueKind != JsonValueKind.Object) return obj;
            foreach (FieldInfo f in Fields(type))
            {
                JsonElement v;
                if (!e.TryGetProperty(f.Name, out v)) continue;
                if (depth >= MaxDepth && !IsSimple(f.FieldType)) continue;
                if (typeof(Object).IsAssignableFrom(f.FieldType)) continue; // an instance id cannot be resolved here
                object current = f.GetValue(obj);
                f.SetValue(obj, ReadValue(v, f.FieldType, current, depth + 1));
            }
            return obj;
        }

        static object ReadValue(JsonElement v, Type type, object current, int depth)
        {
            if (type == typeof(string))
            {
                if (v.ValueKind == JsonValueKind.String) return v.GetString();
                return v.ValueKind == JsonValueKind.Null ? "" : v.GetRawText();
            }
            if (type == typeof(bool))
            {
                if (v.ValueKind == JsonValueKind.True) return true;
                if (v.ValueKind == JsonValueKind.False) return false;
                if (v.ValueKind == JsonValueKind.Number) return v.GetDouble() != 0;
                return current;
            }
            if (type.IsPrimitive || type.IsEnum)
            {
                double d;
                if (v.ValueKind == JsonValueKind.Number) d = v.GetDouble();
                else if (v.ValueKind == JsonValueKind.String && type.IsEnum && Enum.IsDefined(type, v.GetString() ?? ""))
                    return Enum.Parse(type, v.GetString());
                else if (v.ValueKind != JsonValueKind.String
                         || !double.TryParse(v.GetString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
                    return current;
                if (type.IsEnum) return Enum.ToObject(type, (long)d);
                if (type == typeof(float)) return (float)d;
                if (type == typeof(double)) return v.ValueKind == JsonValueKind.Number ? v.GetDouble() : d;
                if (type == typeof(long)) { long l; return v.ValueKind == JsonValueKind.Number && v.TryGetInt64(out l) ? l : (long)d; }
                if (type == typeof(ulong)) { ulong u; return v.ValueKind == JsonValueKind.Number && v.TryGetUInt64(out u) ? u : (ulong)d; }
                if (type == typeof(int)) return (int)d;
                if (type == typeof(uint)) return (uint)d;
                if (type == typeof(short)) return (short)d;
                if (type == typeof(ushort)) return (ushort)d;
                if (type == typeof(byte)) return (byte)d;
                if (type == typeof(sbyte)) return (sbyte)d;
                if (type == typeof(char)) return (char)d;
                return current;
            }
            if (IsList(type))
            {
                Type et = ElementType(type);
                var items = new List<object>();
                if (v.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement item in v.EnumerateArray()) items.Add(ReadValue(item, et, et.IsValueType ? Activator.CreateInstance(et) : null, depth));
                if (type.IsArray)
                {
                    Array arr = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type)) return current;
            if (v.ValueKind != JsonValueKind.Object) return current ?? NewInstance(type);
            return ReadObject(v, type, current, depth);
        }
    }
}
