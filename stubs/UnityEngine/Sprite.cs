// Stand-in for UnityEngine.Sprite: a picture asset; Create makes one from a texture.
namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite();
        }
    }
}
