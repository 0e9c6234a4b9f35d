// Stand-in for UnityEngine.RenderTexture: a texture a camera renders into; nothing is drawn here.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        internal RenderTexture() { }

        public RenderTexture(int width, int height, int depth)
        {
            texWidth = width;
            texHeight = height;
        }

        public void Release() { }
        public void DiscardContents() { }
    }
}
