/*
 * The TextMesh counterpart of FontLabel. It applies LocalizationManager's current font on Start
 * and on each Refresh, using Unity's built-in Arial when no font is loaded. It skips the font step
 * while no TextMesh is assigned.
 */
using UnityEngine;

namespace MIVEFEN.Localization
{
    public class TMFontLabel : MonoBehaviour, IFontLabel
    {
        [SerializeField]
        protected TextMesh display;




        public TextMesh Display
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
            if (!display)
                return;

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
        /// Editor reset hook that picks up the TextMesh on the same object.
        /// </summary>
        private void Reset()
        {
            display = GetComponent<TextMesh>();
        }
    }
}
