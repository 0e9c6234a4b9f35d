// Stand-in for TextMesh Pro's TMP_TextInfo and TMP_CharacterInfo.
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
