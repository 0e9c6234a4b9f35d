// Stand-in for UnityEngine.Texture: an image asset with a size.
namespace UnityEngine
{
    public class Texture : Object
    {
        protected int texWidth;
        protected int texHeight;

        protected Texture() { }

        public int width { get { return texWidth; } }
        public int height { get { return texHeight; } }
    }
}
