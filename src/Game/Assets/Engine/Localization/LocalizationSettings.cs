/*
 * Asset holding localization configuration: languages with their resource names, fonts, OS font
 * lookups and custom font entries. Language lookups compare ids exactly and scan the array on each
 * call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MIVEFEN.Localization
{
    public class LocalizationSettings : ScriptableObject
    {
        public Language[] languages;
        public Font[] fonts;
        public OSFont[] osFonts;
        public LocalizationFontMaterials fontMaterials;
        public CustomFont[] customFonts;
        public string[] customKeepers;



        /// <summary>
        /// Builds a new list on each read, in array order.
        /// </summary>
        public List<string> AllDefinedLanguages
        {
            get
            {
                var ids = new List<string>();
                foreach (var l in languages)
                    ids.Add(l.id);
                return ids;
            }
        }


        public bool HasLanguage(string langId)
        {
            // Ordinal string comparison, so "EN" does not match "en".
            return Array.Exists(languages, l => l.id == langId);
        }

        public string GetLanguageResourceName(string langId)
        {
            var lang = Array.Find(languages, l => l.id == langId);
            // Unknown ids and languages with an empty resource name both give null.
            if (lang == null || string.IsNullOrEmpty(lang.resourceName))
                return null;
            return lang.resourceName;
        }




        [Serializable]
        public class Language
        {
            public string id;
            public string resourceName;
        }

        [Serializable]
        public class OSFont
        {
            public string name;
            public int size;
            public OSFontLocator[] locators;
        }

        [Serializable]
        public class OSFontLocator
        {
            public string[] requiredNameParts;
        }

        [Serializable]
        public class CustomFont
        {
            public string keeperName;
            public string fontName;
            public string fontPath;
        }
    }
}
