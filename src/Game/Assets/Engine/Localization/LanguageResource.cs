/*
 * An asset holding one language's data: the main font name, custom font names paired with keeper
 * names, and the localized strings that LocalizationManager indexes by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MIVEFEN.Localization
{
    public class LanguageResource : ScriptableObject
    {
        public string fontName;
        public CustomFontName[] customFontNames;
        public List<LocalizedText> localizedStrings = new List<LocalizedText>();




        [Serializable]
        public class CustomFontName
        {
            public string keeperName;
            public string fontName;
        }
    }
}
