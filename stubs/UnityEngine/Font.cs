// Stand-in for UnityEngine.Font: dynamic fonts are made from a fixed set of OS fonts.
namespace UnityEngine
{
    public class Font : Object
    {
        static readonly string[] osFonts = { "Arial", "Roboto", "Roboto-Bold" };

        Material fontMaterial;

        internal Font() { }

        public Material material
        {
            get { return fontMaterial ?? (fontMaterial = new Material { name = "Font Material" }); }
            set { fontMaterial = value; }
        }

        public static string[] GetOSInstalledFontNames() { return (string[])osFonts.Clone(); }

        public static Font CreateDynamicFontFromOSFont(string fontname, int size)
        {
            // Unlike Unity, the size is ignored and no OS font is loaded; only the name is kept.
            return new Font { name = fontname };
        }

        public static Font CreateDynamicFontFromOSFont(string[] fontnames, int size)
        {
            return new Font { name = fontnames != null && fontnames.Length > 0 ? fontnames[0] : "" };
        }
    }
}
