// Stand-in for TextMesh Pro (TMPro.TMP_Text): the base of TMP labels. A UI Graphic that keeps its text and colour
// (white at first, from Graphic) and lays the text out for bounds and textInfo as a plain grid: every character
// half an em wide, every line (split at '\n') one em high, an em being a tenth of the default font size (36) in
// local units, the first line's top-left corner at the local origin. The layout is made again when the text changes.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        const float Em = 36f / 10f;
        const float Advance = Em / 2f;

        string label = "";
        TMP_TextInfo info;
        Bounds box;
        string laidOut;   // the text the layout was made for

        public string text
        {
            get { return label; }
            set { label = value; }
        }

        // The colour's alpha.
        public float alpha
        {
            get { return color.a; }
            set { Color c = color; c.a = value; color = c; }
        }

        // The box around the laid out characters, in local units; zero for no text.
        public Bounds bounds
        {
            get { Layout(); return box; }
        }

        // Per character of the text: the character and its corners.
        public TMP_TextInfo textInfo
        {
            get { Layout(); return info; }
        }

        void Layout()
        {
            if (info != null && laidOut == label) return;
            laidOut = label;
            string chars = label ?? "";
            info = new TMP_TextInfo { characterInfo = new TMP_CharacterInfo[chars.Length] };
            int line = 0, column = 0, widest = 0;
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                float left = column * Advance, top = -line * Em;
                info.characterInfo[i] = new TMP_CharacterInfo
                {
                    character = c,
                    bottomLeft = new Vector3(left, top - Em, 0f),
                    topRight = new Vector3(c == '\n' ? left : left + Advance, top, 0f)
                };
                if (c == '\n') { line++; column = 0; }
                else if (++column > widest) widest = column;
            }
            if (chars.Length == 0) { box = new Bounds(Vector3.zero, Vector3.zero); return; }
            var size = new Vector3(widest * Advance, (line + 1) * Em, 0f);
            box = new Bounds(new Vector3(size.x / 2f, -size.y / 2f, 0f), size);
        }
    }
}
