// Stand-in for the maker's LitJson fork (MIVEFEN.LitJson): mapping handed on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace MIVEFEN.LitJson
{
    public static class JsonMapper
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
            ContractResolver = new AttributeResolver(),
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        public static void ToJson(object obj, JsonWriter writer)
        {
            JsonSerializer.Create(settings).Serialize(writer.Writer, obj);
            writer.Writer.Flush();
        }

        public static T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        private class AttributeResolver : DefaultContractResolver
        {
            // As in LitJson, only arrays, lists and dictionaries are JSON arrays and maps.
            protected override JsonContract CreateContract(Type objectType)
            {
                bool collection = objectType.IsArray || typeof(System.Collections.IList).IsAssignableFrom(objectType)
                    || typeof(System.Collections.IDictionary).IsAssignableFrom(objectType) || objectType == typeof(string);
                if (!collection && !objectType.IsPrimitive && typeof(System.Collections.IEnumerable).IsAssignableFrom(objectType))
                    return CreateObjectContract(objectType);
                return base.CreateContract(objectType);
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                var ignored = new HashSet<string>();
                foreach (JsonIgnoreMember attr in objectType.GetCustomAttributes(typeof(JsonIgnoreMember), true))
                    ignored.UnionWith(attr.Members);

                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                foreach (FieldInfo field in objectType.GetFields(flags)) {
                    if ((field.IsPublic || field.IsDefined(typeof(JsonInclude), true)) && !ignored.Contains(field.Name))
                        members.Add(field);
                }
                foreach (PropertyInfo property in objectType.GetProperties(flags)) {
                    if (property.GetIndexParameters().Length > 0 || ignored.Contains(property.Name))
                        continue;
                    MethodInfo getter = property.GetGetMethod(true);
                    if (getter != null && (getter.IsPublic || property.IsDefined(typeof(JsonInclude), true)))
                        members.Add(property);
                }
                return members;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                IList<JsonProperty> properties = base.CreateProperties(type, memberSerialization);
                var aliases = new List<JsonProperty>();
                foreach (JsonProperty property in properties) {
                    MemberInfo member = property.DeclaringType.GetMember(property.UnderlyingName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)[0];
                    var ignore = (JsonIgnore)Attribute.GetCustomAttribute(member, typeof(JsonIgnore), true);
                    if (ignore != null) {
                        if ((ignore.Usage & JsonIgnoreWhen.Serializing) != 0)
                            property.ShouldSerialize = _ => false;
                        if ((ignore.Usage & JsonIgnoreWhen.Deserializing) != 0)
                            property.Writable = false;
                    }
                    var include = member.IsDefined(typeof(JsonInclude), true);
                    if (include) {
                        property.Readable = true;
                        property.Writable = !(member is PropertyInfo) || ((PropertyInfo)member).GetSetMethod(true) != null;
                    }
                    var alias = (JsonAlias)Attribute.GetCustomAttribute(member, typeof(JsonAlias), true);
                    if (alias != null) {
                        // The save keeps the short alias; the member's own name is read too where the attribute accepts it.
                        if (alias.AcceptOriginal) {
                            JsonProperty original = CreateProperty(member, MemberSerialization.OptOut);
                            original.ShouldSerialize = _ => false;
                            original.Writable = property.Writable;
                            aliases.Add(original);
                        }
                        property.PropertyName = alias.Alias;
                    }
                }
                foreach (JsonProperty original in aliases) {
                    if (!ContainsName(properties, original.PropertyName))
                        properties.Add(original);
                }
                return properties;
            }

            private static bool ContainsName(IList<JsonProperty> properties, string name)
            {
                foreach (JsonProperty property in properties) {
                    if (property.PropertyName == name)
                        return true;
                }
                return false;
            }
        }
    }
}
