/*
 * The central store for the active language's strings and fonts. The static constructor runs Init,
 * which loads the settings asset, creates the custom font keepers, reads the saved force-English
 * flag and picks a language. A language switch runs SwitchTo, then LoadLang, then
 * EnsureCurrentLanguageResource. That loads a LanguageResource asset and rebuilds the id-to-text
 * dictionary. Fonts are reloaded only when a different asset was loaded. Get and GetText read the
 * dictionary, and the label components read CurrentFont.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MIVEFEN.Localization;
using MIVEFEN.Localization.Support;

namespace MIVEFEN.Localization
{
    public static class LocalizationManager
    {
        /// <summary>
        /// Exceptions from Init are swallowed, leaving whatever state was reached before the
        /// failure.
        /// </summary>
        static LocalizationManager()
        {
            try
            {
                Init();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The outcome of EnsureCurrentLanguageResource. LoadLang keeps the current fonts on
        /// StayedSame and stops on Error.
        /// </summary>
        private enum LanguageLoadResult
        {
            None,
            StayedSame,
            LoadedNew,
            Error,
        }


        private const string PrefsKey = "Lang";
        private const string ForcedPrefsKey = "ForcedEn";

        public const string DefaultLangId = "en";
        private const string DefaultLangResourceName = "main";
        private const string TranslationsPath = "Languages";
        private const string SettingsPath = "LocalizationSettings";
        private const string LangResourceNamePrefix = "langres-";

        /// <summary>
        /// Returned in place of text when an id has no entry.
        /// </summary>
        public const string NoStringPlaceholder = "#ARGH";
        /// <summary>
        /// Returned when string.Format throws, for example when the text has a {1} slot but only
        /// one argument is given.
        /// </summary>
        public const string InvalidFormatPlaceholder = "#FOARGH";


        private static string currentLangId = DefaultLangId;
        private static LocalizationSettings settings;
        private static LanguageResource langResource;
        private static Dictionary<string, LocalizedText> localizedStrings = new Dictionary<string, LocalizedText>();
        /// <summary>
        /// Overwritten by Load from the saved preference during Init.
        /// </summary>
        private static bool forceEnglish = true;
        private static Dictionary<string, CustomFontKeeper> customFontKeepers = new Dictionary<string, CustomFontKeeper>();
        private static bool initialized = false;


        public static string CurrentLangId
        {
            get
            {
                return currentLangId;
            }
        }
        public static string SystemLangId
        {
            get
            {
                return LocalizationUtils.GetSystemLanguageId(DefaultLangId);
            }
        }

        /// <summary>
        /// Gets the currently used font.
        /// </summary>
        public static Font CurrentFont { get; private set; }

        public static bool ForceEnglish
        {
            get
            {
                return forceEnglish;
            }
            set
            {
                // Only an actual change re-selects the language and persists the flag.
                if (forceEnglish != value)
                {
                    forceEnglish = value;
                    RefreshLang();
                    Save();
                }
            }
        }


        private static void Init()
        {
            if (!initialized)
            {
                settings = Resources.Load<LocalizationSettings>(SettingsPath);
                // Without the settings asset, Init stops here: settings stays null and initialized
                // stays false.
                if (!settings)
                    return;
                // Each entry is a type name. It is resolved, created with its parameterless
                // constructor and registered under its Name, and a later keeper replaces an
                // earlier one with the same Name. Entries that fail to resolve, construct or cast
                // are skipped.
                foreach (var fn in settings.customKeepers)
                {
                    try
                    {
                        var t = Type.GetType(fn);
                        var k = (CustomFontKeeper)Activator.CreateInstance(t);
                        customFontKeepers[k.Name] = k;
                    }
                    catch (Exception)
                    {
                    }
                }

                // Load must run before RefreshLang so the saved flag decides between the default
                // language and the system language.
                Load();
                RefreshLang();
                initialized = true;
            }
        }



        public static bool Has(string id)
        {
            return localizedStrings.ContainsKey(id);
        }
        public static LocalizedText Get(string id)
        {
            LocalizedText res;
            if (localizedStrings.TryGetValue(id, out res))
                return res;
            return null;
        }
        /// <summary>
        /// An unknown id yields NoStringPlaceholder rather than null.
        /// </summary>
        public static string GetText(string id)
        {
            LocalizedText res = Get(id);
            if (res != null)
            {
                return res.text;
            }
            else
            {
                return NoStringPlaceholder;
            }
        }
        public static string GetText(string id, params string[] args)
        {
            LocalizedText res = Get(id);
            if (res != null)
            {
                var text = res.text;
                try
                {
                    // For example, the text "Score {0}" with args ["5"] gives "Score 5".
                    return string.Format(text, args);
                }
                catch (Exception)
                {
                    return InvalidFormatPlaceholder;
                }
            }
            else
            {
                return NoStringPlaceholder;
            }
        }



        /// <summary>
        /// An undefined language falls back to the default id. If the default is undefined as well,
        /// the call returns without changes, which ends the recursion. Every successful switch also
        /// saves the force-English preference.
        /// </summary>
        public static void SwitchTo(string langId)
        {
            if (!HasLanguage(langId))
            {
                if (langId == DefaultLangId)
                    return;
                SwitchTo(DefaultLangId);
                return;
            }

            LoadLang(langId);
            Save();
        }





        public static bool HasLanguage(string langId)
        {
            // Relies on settings having been loaded by Init.
            return settings.HasLanguage(langId);
        }

        public static List<string> GetAllDefinedLanguages()
        {
            return settings.AllDefinedLanguages;
        }

        private static bool LoadLanguageResource(string assetName)
        {
            // Loads from Resources under Languages, for example Languages/langres-main.
            langResource = Resources.Load<LanguageResource>(TranslationsPath + "/" + assetName);
            if (langResource)
            {
                // The dictionary is rebuilt only after a successful load, so a failed load leaves
                // the previous strings in place. When ids repeat, the last entry wins.
                localizedStrings.Clear();
                foreach (var s in langResource.localizedStrings)
                    localizedStrings[s.id] = s;
                return true;
            }
            return false;
        }

        private static void UnloadLanguageResource()
        {
            if (langResource)
                Resources.UnloadAsset(langResource);
        }

        /// <summary>
        /// Clears CurrentFont and asks every registered keeper to drop its fonts; LoadLang runs
        /// this just before LoadAllFonts.
        /// </summary>
        private static void UnloadAllFonts()
        {
            CurrentFont = null;

            foreach (var f in customFontKeepers)
                f.Value.UnloadAllFonts();
        }
        private static void LoadAllFonts(LanguageResource res)
        {
            LoadFont(res);
            LoadCustomFonts(res);
        }

        private static bool LoadFont(LanguageResource res)
        {
            if (!res)
                return false;

            return LoadFont(res.fontName);
        }

        private static bool LoadFont(string name)
        {
            Font f = null;
            // Search order: fonts bundled in settings matched by exact name, then OS font
            // definitions, then a list of standard OS fonts.
            if (settings.fonts.Length > 0)
            {
                f = Array.Find(settings.fonts, ff => ff.name == name);
            }
            if (!f && settings.osFonts.Length > 0)
            {
                var osFontDef = Array.Find(settings.osFonts, ff => ff.name == name);
                if (osFontDef != null)
                {
                    var osFonts = Font.GetOSInstalledFontNames();
                    var locators = osFontDef.locators;
                    // Locators are tried in order. A locator matches an installed font whose name
                    // contains every one of its required parts, and the first such font is created
                    // at the definition's size. For example, the parts "Noto" and "Sans" match
                    // "Noto Sans".
                    for (int i = 0; i < locators.Length; ++i)
                    {
                        var locator = locators[i];
                        var matches = Array.FindAll(osFonts, f_ => Array.TrueForAll(locator.requiredNameParts, f_.Contains));
                        if (matches.Length > 0)
                        {
                            f = Font.CreateDynamicFontFromOSFont(matches[0], osFontDef.size);
                            break;
                        }
                    }
                }
            }

            // last ditch, fall back to a standard OS font
            if (!f)
            {
                var standardFonts = new[] { "Roboto", "SF", "Arial" };
                // Unity uses the first installed name in the list, at size 60.
                f = Font.CreateDynamicFontFromOSFont(standardFonts, 60);
            }


            if (f)
            {
                // Points the shared font materials at the new font's texture so they render with
                // it.
                if (settings.fontMaterials)
                    settings.fontMaterials.SetFontTexture(f.material.mainTexture);

                CurrentFont = f;
                return true;
            }

            return false;
        }

        private static void LoadCustomFonts(LanguageResource res)
        {
            foreach (LanguageResource.CustomFontName customFont in res.customFontNames)
            {
                var k = GetFontKeeper(customFont.keeperName);
                if (k == null)
                    continue;

                // The location must match both the keeper name and the font name. Entries with no
                // registered keeper or no matching location are skipped.
                var loc = Array.Find(settings.customFonts, f => f.keeperName == customFont.keeperName && f.fontName == customFont.fontName);
                if (loc == null)
                    continue;

                k.LoadFont(loc.fontPath);
            }
        }




        private static LanguageLoadResult EnsureCurrentLanguageResource(string langId)
        {
            // The argument here is the resource name from GetLanguageResourceName, so the asset
            // name becomes the prefix plus that name, for example langres-main.
            var resName = LangResourceNamePrefix + langId;
            // A Unity asset's name is its file name, so this comparison tells whether the
            // requested asset is already loaded.
            if (!langResource || langResource.name != resName)
            {
                UnloadLanguageResource();
                if (!LoadLanguageResource(resName))
                    return LanguageLoadResult.Error;
                return LanguageLoadResult.LoadedNew;
            }
            else
            {
                // Reloads the same asset to rebuild the dictionary, but reports StayedSame so the
                // fonts are kept.
                LoadLanguageResource(resName);
                return LanguageLoadResult.StayedSame;
            }
        }


        private static void Load()
        {
            // A missing key reads as 0, so force-English is off unless 1 was saved.
            forceEnglish = PlayerPrefs.GetInt(ForcedPrefsKey) == 1;
        }

        private static void Save()
        {
            PlayerPrefs.SetInt(ForcedPrefsKey, forceEnglish ? 1 : 0);
            PlayerPrefs.Save();
        }

        private static string GetLanguageResourceName(string langId)
        {
            // Languages without a mapped resource share the default "main" resource.
            var name = settings.GetLanguageResourceName(langId);
            if (name == null)
                return DefaultLangResourceName;
            return name;
        }

        private static void RefreshLang()
        {
            // Both branches go through SwitchTo, so an undefined system language ends on the
            // default language.
            if (forceEnglish)
                SwitchTo(DefaultLangId);
            else
                SwitchTo(LocalizationUtils.GetSystemLanguageId(DefaultLangId));
        }

        private static void LoadLang(string langId)
        {
            // The id is recorded before loading, so it changes even when the load returns Error.
            currentLangId = langId;

            var res = EnsureCurrentLanguageResource(GetLanguageResourceName(langId));
            if (res == LanguageLoadResult.Error)
                return;

            // Fonts are reloaded only on LoadedNew, so two language ids that map to the same
            // resource keep the current fonts.
            if (res != LanguageLoadResult.StayedSame)
            {
                UnloadAllFonts();
                LoadAllFonts(langResource);
            }
        }

        /// <summary>
        /// Re-applies font and text on every font label that the scene utility returns.
        /// </summary>
        private static void RefreshLabels()
        {
            foreach (var lab in LocalizationUtils.GetAllSceneFontLabels())
                lab.Refresh();
        }

        private static CustomFontKeeper GetFontKeeper(string name)
        {
            CustomFontKeeper k;
            if (!customFontKeepers.TryGetValue(name, out k))
                return null;
            return k;
        }
        /// <summary>
        /// Returns null for an unregistered name; a keeper of a different type raises
        /// InvalidCastException.
        /// </summary>
        public static T GetFontKeeper<T>(string name) where T : CustomFontKeeper
        {
            return (T)GetFontKeeper(name);
        }





        
        private static string GetTag()
        {
            return "[LocalizationManager] ";
        }
    }
}
