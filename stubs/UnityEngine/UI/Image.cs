// Stand-in for UnityEngine.UI.Image: a UI picture that keeps its sprite.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }
}
