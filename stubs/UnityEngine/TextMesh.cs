// Stand-in for UnityEngine.TextMesh: 3D text that keeps its text, colour (white at first) and font.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
    }
}
