/*
 * The base for pluggable font loaders, which LocalizationManager creates by type name, keys by
 * Name, and drives through LoadFont and UnloadAllFonts.
 */
using UnityEngine;

namespace MIVEFEN.Localization.Support
{
    public abstract class CustomFontKeeper
    {
        public abstract string Name { get; }

        public abstract void LoadFont(string path);
        public abstract void UnloadAllFonts();
    }
}
