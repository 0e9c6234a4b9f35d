// Stand-in for TextMesh Pro (TMPro.TMP_TextInfo and TMP_CharacterInfo): what a TMP label's layout holds per
// character (see TMP_Text): the character and the corners of its box in the label's local units.
using UnityEngine;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public TMP_CharacterInfo[] characterInfo;
    }

    public struct TMP_CharacterInfo
    {
        public char character;
        public Vector3 bottomLeft;
        public Vector3 topRight;
    }
}
