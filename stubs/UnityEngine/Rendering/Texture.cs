// Stand-in for UnityEngine's textures (no GPU here): Texture2D keeps its pixels in memory.
namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color[] m_Pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            base.width = width;
            base.height = height;
            // Format and mip chain are ignored, and every format keeps full Color precision,
            // unlike Unity.
            m_Pixels = new Color[width * height];
            name = "";
        }

        /// <summary>
        /// Unity rejects an array of the wrong size; here only the shorter length is copied and the
        /// remaining pixels stay as they were.
        /// </summary>
        public void SetPixels(Color[] colors) { System.Array.Copy(colors, m_Pixels, Mathf.Min(colors.Length, m_Pixels.Length)); }

        // Pixels already live in memory, so uploading changes nothing else.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // A real PNG (8-bit RGBA) of the pixels, top row first as image files store them.
        public byte[] EncodeToPNG()
        {
            byte[] raw = new byte[(width * 4 + 1) * height];
            int o = 0;
            for (int y = height - 1; y >= 0; y--)
            {
                raw[o++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color32 c = m_Pixels[y * width + x];
                    raw[o++] = c.r; raw[o++] = c.g; raw[o++] = c.b; raw[o++] = c.a;
                }
            }
            using (System.IO.MemoryStream z = new System.IO.MemoryStream())
            {
                using (System.IO.Compression.ZLibStream zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) zs.Write(raw, 0, raw.Length);
                using (System.IO.MemoryStream png = new System.IO.MemoryStream())
                {
                    png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                    byte[] ihdr = new byte[13];
                    BigEndian(ihdr, 0, width); BigEndian(ihdr, 4, height);
                    ihdr[8] = 8; ihdr[9] = 6;
                    Chunk(png, "IHDR", ihdr);
                    Chunk(png, "IDAT", z.ToArray());
                    Chunk(png, "IEND", new byte[0]);
                    return png.ToArray();
                }
            }
        }

        private static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        private static void Chunk(System.IO.Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            BigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc32.Update(Crc32.Update(0xFFFFFFFFu, head, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFFu;
            byte[] c = new byte[4];
            BigEndian(c, 0, (int)crc);
            s.Write(c, 0, 4);
        }
    }

    internal static class Crc32
    {
        private static readonly uint[] s_Table = Build();

        private static uint[] Build()
        {
            uint[] t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }

        public static uint Update(uint crc, byte[] data, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++) crc = s_Table[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        public static uint Of(string text)
        {
            byte[] b = System.Text.Encoding.UTF8.GetBytes(text);
            return Update(0xFFFFFFFFu, b, 0, b.Length) ^ 0xFFFFFFFFu;
        }
    }
}
