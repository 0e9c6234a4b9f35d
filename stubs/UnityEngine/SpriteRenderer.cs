// Stand-in for UnityEngine.SpriteRenderer: keeps its sprite and tint colour (white at first).
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
