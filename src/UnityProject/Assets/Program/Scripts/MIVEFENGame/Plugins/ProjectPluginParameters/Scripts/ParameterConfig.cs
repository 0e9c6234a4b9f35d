/*
 * String key-value settings store that round-trips through LitJson. FromJson maps text onto the
 * public parameters dictionary, and ToJson writes it back pretty-printed. All lookups read that
 * dictionary directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MIVEFEN.LitJson;

namespace MIVEFEN.ProjectPluginParameters
{
    [Serializable]
    public class ParameterConfig
    {
        public Dictionary<string, string> parameters = new Dictionary<string, string>();

        /// <summary>
        /// Throws KeyNotFoundException for an absent key; use Has or TryGet when the key may be
        /// missing.
        /// </summary>
        public string Get(string key)
        {
            return parameters[key];
        }

        public bool Has(string key)
        {
            return parameters.ContainsKey(key);
        }

        public bool TryGet(string key, out string result)
        {
            return parameters.TryGetValue(key, out result);
        }

        /// <summary>
        /// Filters on keys only; a null predicate returns an empty dictionary rather than every
        /// entry.
        /// </summary>
        public Dictionary<string, string> GetAll(Predicate<string> predicate)
        {
            var matches = new Dictionary<string, string>();
            if (predicate != null)
            {
                foreach (var record in parameters)
                {
                    if (predicate(record.Key)) matches[record.Key] = record.Value;
                }
            }

            return matches;
        }

        /// <summary>
        /// Keeps the caller's dictionary reference, so later changes the caller makes show up here.
        /// </summary>
        public void SetParams(Dictionary<string, string> parameters)
        {
            this.parameters = parameters;
        }

        public string GetDebugString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var param in parameters)
            {
                // Writes one tab-indented key: value line per entry.
                sb.Append('\t').Append(param.Key).Append(": ").Append(param.Value).AppendLine();
            }
            return sb.ToString();
        }

        public static ParameterConfig FromJson(string text)
        {
            return JsonMapper.ToObject<ParameterConfig>(text);
        }

        public string ToJson()
        {
            var sb = new StringBuilder();
            var writer = new JsonWriter(sb);
            writer.PrettyPrint = true;
            JsonMapper.ToJson(this, writer);
            return sb.ToString();
        }
    }
}
