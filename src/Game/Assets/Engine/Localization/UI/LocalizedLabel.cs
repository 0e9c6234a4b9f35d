/*
 * Fills a UI Text from a localization id. Refresh first applies the current font through the base
 * class, then looks up the id, scales the font size by the entry's size modifier, and formats any
 * parameters. Text set with RefreshExplicit stays until a Refresh overload clears the explicit
 * flag. referenceSize is the unscaled font size that the modifier multiplies.
 */
using System;
using UnityEngine;

namespace MIVEFEN.Localization
{
    public class LocalizedLabel : FontLabel, ILocalizedLabel, IFontLabel
    {
        public string localizationId;
        public string[] localizationParams;
        
        /// <summary>
        /// Set by RefreshExplicit; while it is true, RefreshText leaves the text alone.
        /// </summary>
        private bool isExplicitlySet;

        public float currentSizeMod = 1;

        [HideInInspector]
        public float referenceSize = 1;


        


        public string text
        {
            get
            {
                return display.text;
            }
        }


        
        public override void Refresh()
        {
            base.Refresh();

            RefreshText();
        }
        /// <summary>
        /// The plain Refresh() keeps explicit text; passing true switches the label back to its id.
        /// </summary>
        public void Refresh(bool clearExplicit)
        {
            if (clearExplicit)
                isExplicitlySet = false;

            Refresh();
        }
        public void Refresh(string id)
        {
            isExplicitlySet = false;
            localizationId = id;

            Refresh();
        }
        public void Refresh(string id, params string[] locParams)
        {
            isExplicitlySet = false;
            localizationId = id;
            localizationParams = locParams;

            Refresh();
        }
        public void RefreshExplicit(string text)
        {
            isExplicitlySet = true;
            display.text = text;
        }


        private void RefreshText()
        {
            if (isExplicitlySet)
                return;

            // With no id, the current text is kept.
            if (string.IsNullOrEmpty(localizationId))
                return;

            var resource = LocalizationManager.Get(localizationId);
            if (resource != null)
            {
                currentSizeMod = resource.sizeMod;

                // For example, referenceSize 40 and sizeMod 0.9 give font size 36; referenceSize
                // is normally set through MatchReferenceSizeToCurrent.
                display.fontSize = Mathf.FloorToInt(currentSizeMod * referenceSize);

                if (localizationParams.Length > 0)
                {
                    try
                    {
                        display.text = string.Format(resource.text, localizationParams);

                    }
                    catch (Exception)
                    {
                        // A format error shows the placeholder instead of propagating.
                        display.text = LocalizationManager.InvalidFormatPlaceholder;
                    }
                }
                else
                    display.text = resource.text;
            }
            else
            {
                display.text = LocalizationManager.NoStringPlaceholder;
            }

            EditorRefresh();
        }

        public bool IsReferenceSizeMatched()
        {
            var targetSize = Mathf.FloorToInt(referenceSize * currentSizeMod);
            // Both sides are integers, so this holds only when the font size exactly equals the
            // target.
            return Mathf.Approximately(Mathf.Abs(display.fontSize - targetSize), 0);
        }
        public void MatchReferenceSizeToCurrent()
        {
            // Inverts the scaling: font size 36 with sizeMod 0.9 gives 40.
            referenceSize = display.fontSize / currentSizeMod;
        }



        private void EditorRefresh()
        {
        }

        private string GetTag()
        {
            return "[LocalizedLabel] ";
        }
    }
}
