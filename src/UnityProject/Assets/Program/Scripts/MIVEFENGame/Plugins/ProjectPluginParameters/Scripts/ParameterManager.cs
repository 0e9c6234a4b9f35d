/*
 * Lazily created global holder of the parameter set for the current platform. A Resources text
 * asset names the platform, and that text is appended to a fixed prefix to find the JSON config
 * the constructor loads once. The typed getters read from that loaded config.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MIVEFEN.ProjectPluginParameters
{
    public class ParameterManager
    {
        private static ParameterManager instance;

        public static ParameterManager Instance
        {
            get
            {
                EnsureInstance();
                return instance;
            }
        }

        public const string ResourceConfigPath = "project-plugin-params-config-";
        public const string ResourceCurrentPlatformPath = "project-plugin-params-current";

        public ParameterConfig currentConfig;

        public ParameterManager()
        {
            currentConfig = LoadConfig();
        }

        public static void EnsureInstance()
        {
            if (instance == null) instance = new ParameterManager();
        }

        public string Get(string key)
        {
            return currentConfig.Get(key);
        }

        public bool Has(string key)
        {
            return currentConfig.Has(key);
        }

        public bool GetBool(string key)
        {
            var val = Get(key);
            // Case-sensitive: only exact YES or true count, so True or yes return false.
            return val == "YES" || val == "true";
        }

        public int GetInt(string key)
        {
            var strValue = Get(key);
            var intValue = 0;
            // Text that does not parse leaves 0, so 0 is returned; a missing key still throws from
            // Get.
            int.TryParse(strValue, out intValue);
            return intValue;
        }

        public Dictionary<string, string> GetAll(System.Predicate<string> predicate)
        {
            return currentConfig.GetAll(predicate);
        }

        private static string GetCurrentPlatformString()
        {
            TextAsset current = Resources.Load<TextAsset>(ResourceCurrentPlatformPath);
            string platform = string.Empty;
            if (current)
            {
                platform = current.text;
                // Unloads the asset once its text is copied. With no asset the platform is empty,
                // and the config key is just the prefix.
                Resources.UnloadAsset(current);
            }
            return platform;
        }

        public static ParameterConfig LoadConfig()
        {
            var platform = GetCurrentPlatformString();

            TextAsset config = Resources.Load<TextAsset>(ResourceConfigPath + platform);
            if (!config)
            {
                // Without a config asset, null is returned and the constructor stores null in
                // currentConfig.
                return null;
            }

            ParameterConfig parameterConfig = ParameterConfig.FromJson(config.text);
            Resources.UnloadAsset(config);
            return parameterConfig;
        }
    }
}
