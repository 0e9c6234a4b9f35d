// Stand-in for UnityEngine.Texture2D (Unity engine): a texture that really holds its pixels (row 0 at the bottom, as
// in Unity), encodes them as PNG and loads PNG data (8-bit, not interlaced).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Color32[] pixels;

        // A blank placeholder texture (missing art).
        internal Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        void Resize(int w, int h)
        {
            texWidth = Math.Max(w, 0);
            texHeight = Math.Max(h, 0);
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

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int row = 0; row < texHeight; row++)
            {
                raw.WriteByte(0);
                int y = texHeight - 1 - row;
                for (int x = 0; x < texWidth; x++)
                {
                    Color32 c = pixels[y * texWidth + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);

            var png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            var ihdr = new byte[13];
            PutInt(ihdr, 0, texWidth); PutInt(ihdr, 4, texHeight);
            ihdr[8] = 8; ihdr[9] = 6; // 8 bits, RGBA
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Replaces size and pixels with those of the PNG; false (texture unchanged) when the data is not a PNG it reads.
        public bool LoadImage(byte[] data)
        {
            try
            {
                if (data == null || data.Length < 8) return false;
                for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;
                int w = 0, h = 0, depth = 0, colorType = 0, interlace = 0;
                byte[] palette = null, alpha = null;
                var idat = new MemoryStream();
                int pos = 8;
                while (pos + 8 <= data.Length)
                {
                    int len = GetInt(data, pos);
                    string type = Encoding.ASCII.GetString(data, pos + 4, 4);
                    int start = pos + 8;
                    if (type == "IHDR")
                    {
                        w = GetInt(data, start); h = GetInt(data, start + 4);
                        depth = data[start + 8]; colorType = data[start + 9]; interlace = data[start + 12];
                    }
                    else if (type == "PLTE") { palette = new byte[len]; Array.Copy(data, start, palette, 0, len); }
                    else if (type == "tRNS") { alpha = new byte[len]; Array.Copy(data, start, alpha, 0, len); }
                    else if (type == "IDAT") idat.Write(data, start, len);
                    else if (type == "IEND") break;
                    pos = start + len + 4;
                }
                int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
                if (w <= 0 || h <= 0 || depth != 8 || channels == 0 || interlace != 0) return false;
                if (colorType == 3 && palette == null) return false;

                var raw = new MemoryStream();
                idat.Position = 0;
                using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
                byte[] bytes = raw.ToArray();
                int stride = w * channels;
                if (bytes.Length < h * (stride + 1)) return false;

                var result = new Color32[w * h];
                var prev = new byte[stride];
                var line = new byte[stride];
                for (int row = 0; row < h; row++)
                {
                    int filter = bytes[row * (stride + 1)];
                    Array.Copy(bytes, row * (stride + 1) + 1, line, 0, stride);
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= channels ? line[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                        int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
                        line[i] = (byte)(line[i] + add);
                    }
                    int y = h - 1 - row;
                    for (int x = 0; x < w; x++)
                    {
                        int o = x * channels;
                        Color32 px;
                        switch (colorType)
                        {
                            case 0: px = new Color32(line[o], line[o], line[o], 255); break;
                            case 2: px = new Color32(line[o], line[o + 1], line[o + 2], 255); break;
                            case 3:
                                int p = line[o];
                                px = new Color32(palette[p * 3], palette[p * 3 + 1], palette[p * 3 + 2], alpha != null && p < alpha.Length ? alpha[p] : (byte)255);
                                break;
                            case 4: px = new Color32(line[o], line[o], line[o], line[o + 1]); break;
                            default: px = new Color32(line[o], line[o + 1], line[o + 2], line[o + 3]); break;
                        }
                        result[y * w + x] = px;
                    }
                    var t = prev; prev = line; line = t;
                }
                texWidth = w; texHeight = h; pixels = result;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        static void PutInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static int GetInt(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }

        static void WriteChunk(Stream s, string type, byte[] content)
        {
            var head = new byte[8];
            PutInt(head, 0, content.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(content, 0, content.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, head, 4, 4), content, 0, content.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            PutInt(tail, 0, (int)crc);
            s.Write(tail, 0, 4);
        }

        static uint[] crcTable;

        static uint Crc(uint crc, byte[] data, int start, int count)
        {
            if (crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                crcTable = table;
            }
            for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }
}
