/*
 * Maps the device's system language to a two-letter language id and enumerates every font label
 * that belongs to a scene.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MIVEFEN.Localization
{
    public static class LocalizationUtils
    {
        // ISO 639-1 codes by SystemLanguage name.
        private static readonly Dictionary<string, string> systemLanguageIds = new Dictionary<string, string>
        {
            { "Afrikaans", "af" }, { "Arabic", "ar" }, { "Basque", "eu" }, { "Belarusian", "be" }, { "Bulgarian", "bg" },
            { "Catalan", "ca" }, { "Chinese", "zh" }, { "ChineseSimplified", "zh" }, { "ChineseTraditional", "zh" },
            { "Czech", "cs" }, { "Danish", "da" }, { "Dutch", "nl" }, { "English", "en" }, { "Estonian", "et" },
            { "Faroese", "fo" }, { "Finnish", "fi" }, { "French", "fr" }, { "German", "de" }, { "Greek", "el" },
            { "Hebrew", "he" }, { "Hungarian", "hu" }, { "Icelandic", "is" }, { "Indonesian", "id" }, { "Italian", "it" },
            { "Japanese", "ja" }, { "Korean", "ko" }, { "Latvian", "lv" }, { "Lithuanian", "lt" }, { "Norwegian", "no" },
            { "Polish", "pl" }, { "Portuguese", "pt" }, { "Romanian", "ro" }, { "Russian", "ru" }, { "SerboCroatian", "sh" },
            { "Slovak", "sk" }, { "Slovenian", "sl" }, { "Spanish", "es" }, { "Swedish", "sv" }, { "Thai", "th" },
            { "Turkish", "tr" }, { "Ukrainian", "uk" }, { "Vietnamese", "vi" },
        };



        public static string GetSystemLanguageId(string defaultId)
        {
            string id;
            // Keys are enum names, hence ToString(); languages missing from the table, such as
            // Unknown, fall back to defaultId, and all three Chinese variants give zh.
            if (systemLanguageIds.TryGetValue(Application.systemLanguage.ToString(), out id))
                return id;
            return defaultId;
        }

        public static IEnumerable<IFontLabel> GetAllSceneFontLabels()
        {
            // FindObjectsOfTypeAll also returns inactive objects and loaded assets such as
            // prefabs; the scene validity check keeps only objects in a scene. The scan runs again
            // each time the result is enumerated.
            foreach (var behaviour in Resources.FindObjectsOfTypeAll<MonoBehaviour>())
            {
                // The as cast keeps only behaviours that implement IFontLabel.
                var label = behaviour as IFontLabel;
                if (label != null && behaviour.gameObject.scene.IsValid())
                    yield return label;
            }
        }
    }
}
