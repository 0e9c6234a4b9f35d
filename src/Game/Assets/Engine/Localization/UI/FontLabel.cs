/*
 * Keeps a UI Text on the font that LocalizationManager currently selects. Start applies it once,
 * and Refresh reapplies it on each call. When no font is loaded, Unity's built-in Arial is used
 * instead. Subclasses override Refresh to also update the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MIVEFEN.Localization
{
    public class FontLabel : MonoBehaviour, IFontLabel
    {
        [SerializeField]
        protected Text display;



        public Text Display
        {
            get
            {
                return display;
            }
        }


        private void Start()
        {
            Refresh();
        }

        public virtual void Refresh()
        {
            RefreshFont();
        }


        private void RefreshFont()
        {
            // Assigns only when the font differs from the one already set.
            if (LocalizationManager.CurrentFont != display.font)
            {
                if (LocalizationManager.CurrentFont)
                    display.font = LocalizationManager.CurrentFont;
                else
                    display.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
            }
        }



        public Transform GetTransform()
        {
            return transform;
        }

        /// <summary>
        /// Editor reset hook that picks up the Text component on the same object.
        /// </summary>
        private void Reset()
        {
            display = GetComponent<Text>();
        }
    }
}
