// Stand-in for TextMesh Pro (TMPro.TextMeshPro): the 3D text label; all it holds is in TMP_Text.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
