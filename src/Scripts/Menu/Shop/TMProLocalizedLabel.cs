/*
 * Shows localized text on the label's Display. Refresh looks up localizationId, scales Display by
 * the entry's sizeMod times referenceSize, and formats the entry text with localizationParams.
 * RefreshExplicit writes raw text and sets a flag. While the flag is set, plain Refresh calls
 * leave the text alone; the id-taking overloads clear it. IsReferenceSizeMatched and
 * MatchReferenceSizeToCurrent compare or recompute referenceSize against the component's own scale
 * and the last sizeMod.
 */
using System;
using UnityEngine;

namespace MIVEFEN.Localization
{
    public class TMProLocalizedLabel : TMProFontLabel, ILocalizedLabel, IFontLabel
    {
        public string localizationId;
        public string[] localizationParams = new string[0];

        private bool isExplicitlySet;

        public float currentSizeMod = 1.0f;

        [HideInInspector]
        public Vector2 referenceSize = Vector2.one;

        public override void Refresh()
        {
            base.Refresh();

            RefreshText();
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
        public void RefreshParams(string[] locParams)
        {
            // This routes through Refresh(id, params), so it also discards any explicit text.
            Refresh(localizationId, locParams);
        }
        public void RefreshExplicit(string text)
        {
            isExplicitlySet = true;
            Display.text = text;
        }


        private void RefreshText()
        {
            if (isExplicitlySet)
                return;

            // With no id, both the text and the scale stay as they were.
            if (string.IsNullOrEmpty(localizationId))
                return;

            var resource = LocalizationManager.Get(localizationId);
            if (resource != null)
            {
                currentSizeMod = resource.sizeMod;

                var size = currentSizeMod * referenceSize;
                // The scale is sizeMod times referenceSize with z kept. For example, sizeMod 0.8
                // with a reference of (1, 1) gives (0.8, 0.8).
                Display.transform.localScale = new Vector3(size.x, size.y, Display.transform.localScale.z);

                if (localizationParams != null && localizationParams.Length > 0)
                {
                    try
                    {
                        // A placeholder beyond the supplied params, such as {1} with one param,
                        // throws, and InvalidFormatPlaceholder is shown instead.
                        Display.text = string.Format(resource.text, localizationParams);
                    }
                    catch (Exception)
                    {
                        Display.text = LocalizationManager.InvalidFormatPlaceholder;
                    }
                }
                else
                    Display.text = resource.text;
            }
            else
            {
                Display.text = LocalizationManager.NoStringPlaceholder;
            }
        }

        public bool IsReferenceSizeMatched()
        {
            var targetSize = referenceSize * currentSizeMod;
            var diff = (Vector2)transform.localScale - targetSize;
            return Mathf.Approximately(diff.x, 0f) && Mathf.Approximately(diff.y, 0f);
        }
        public void MatchReferenceSizeToCurrent()
        {
            // This inverts the scaling in RefreshText; a currentSizeMod of 0 gives non-finite
            // components.
            referenceSize = transform.localScale / currentSizeMod;
        }
    }
}
