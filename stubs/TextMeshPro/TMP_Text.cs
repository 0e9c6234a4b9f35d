// Stand-in for TextMesh Pro's TMP_Text: keeps its text and lays it out on a plain grid.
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

        public float alpha
        {
            get { return color.a; }
            set { Color c = color; c.a = value; color = c; }
        }

        public Bounds bounds
        {
            get { Layout(); return box; }
        }

        public TMP_TextInfo textInfo
        {
            get { Layout(); return info; }
        }

        /// <summary>
        /// A fixed grid, not font metrics as in TextMesh Pro: each character is Advance wide and Em
        /// high. For example, "ab\nc" gives a 3.6 by 7.2 box centred at (1.8, -3.6).
        /// </summary>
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
