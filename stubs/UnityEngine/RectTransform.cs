// Stand-in for UnityEngine.RectTransform: keeps anchors, anchored position and size; no layout.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public RectTransform() { }

        public Vector2 anchoredPosition { get; set; }
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    }
}
