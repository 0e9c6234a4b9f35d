// Stand-in for UnityEngine.Texture2D: a texture that holds its pixels and the image data loaded into it.
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Color32[] pixels;
        byte[] image;

        // A blank placeholder texture (missing art).
        internal Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height)
        {
            texWidth = Math.Max(width, 0);
            texHeight = Math.Max(height, 0);
            pixels = new Color32[texWidth * texHeight];
        }

        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length != pixels.Length)
                throw new ArgumentException("Array size must be width*height of the texture");
            Array.Copy(colors, pixels, pixels.Length);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= texWidth || y >= texHeight) return;
            pixels[y * texWidth + x] = color;
        }

        // Uploads to the GPU in Unity; there is no GPU here.
        public void Apply() { }

        public byte[] EncodeToPNG() { return image; }

        public bool LoadImage(byte[] data)
        {
            image = data;
            return data != null && data.Length > 0;
        }
    }
}
