/*
 * The TextMesh version of LocalizedLabel. After the base font refresh, it looks up the id, formats
 * any parameters and writes the text. It applies the entry's size modifier to the transform scale
 * instead of to a font size. Explicitly set text stays until an id-based Refresh clears the flag.
 * referenceSize is the unscaled x/y scale.
 */
using System;
using UnityEngine;

namespace MIVEFEN.Localization
{
    public class TMLocalizedLabel : TMFontLabel, ILocalizedLabel, IFontLabel
    {
        public string localizationId;
        public string[] localizationParams;
        
        /// <summary>
        /// Set by RefreshExplicit; while it is true, RefreshText leaves the text alone.
        /// </summary>
        private bool isExplicitlySet;
        
        public float currentSizeMod = 1.0f;

        [HideInInspector]
        public Vector2 referenceSize = Vector2.one;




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

            // With no id, the current text and scale are left untouched.
            if (string.IsNullOrEmpty(localizationId))
                return;

            var resource = LocalizationManager.Get(localizationId);
            if (resource != null)
            {
                currentSizeMod = resource.sizeMod;

                // For example, referenceSize (2,2) with sizeMod 0.5 gives a scale of 1 on x and y.
                display.transform.localScale = currentSizeMod * referenceSize;

                // Parameters are applied only when the array is non-empty; otherwise the raw text
                // is shown.
                if (localizationParams.Length > 0)
                {
                    try
                    {
                        display.text = string.Format(resource.text, localizationParams);
                    }
                    catch (Exception)
                    {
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
            var targetSize = referenceSize * currentSizeMod;
            var diff = (Vector2)transform.localScale - targetSize;
            // Compares each axis with Mathf.Approximately to absorb float rounding.
            return Mathf.Approximately(diff.x, 0f) && Mathf.Approximately(diff.y, 0f);
        }
        public void MatchReferenceSizeToCurrent()
        {
            // Inverts the scaling: a scale of (1,1) with sizeMod 0.5 gives a reference of (2,2).
            referenceSize = transform.localScale / currentSizeMod;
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
