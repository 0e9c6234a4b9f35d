using TMPro;
using UnityEngine;

namespace MIVEFEN.Localization
{
    public class TMProFontLabel : MonoBehaviour, IFontLabel
    {
        private TextMeshPro display;




        public TextMeshPro Display
        {
            get
            {
                if (!display)
                {
                    display = GetComponent<TextMeshPro>();
                    if (!display)
                        display = gameObject.AddComponent<TextMeshPro>();
                }
                return display;
            }
        }


        private void Start()
        {
            Refresh();
        }

        public virtual void Refresh()
        {
            // A TextMesh Pro text keeps the font asset it was made with: there is no OS font to switch to.
        }

        public void SetLabelText(string text)
        {
            Display.text = text;
        }



        public Transform GetTransform()
        {
            return transform;
        }
    }
}
