// Stand-in for UnityEngine.ScreenCapture: nothing is rendered, so a screenshot is a black PNG of the screen's size.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        // Relative paths go under Application.persistentDataPath, as on the game's mobile targets.
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            int k = superSize < 1 ? 1 : superSize;
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(path, BlackPng(Screen.width * k, Screen.height * k));
        }

        // An 8-bit RGB PNG whose pixels are all black.
        private static byte[] BlackPng(int w, int h)
        {
            byte[] raw = new byte[(w * 3 + 1) * h];
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true))
            {
                zs.Write(raw, 0, raw.Length);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] ihdr = new byte[13];
            Put(ihdr, 0, (uint)w);
            Put(ihdr, 4, (uint)h);
            ihdr[8] = 8;
            ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[12 + data.Length];
            Put(b, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
            {
                b[4 + i] = (byte)type[i];
            }
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFFu;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int j = 0; j < 8; j++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            Put(b, 8 + data.Length, crc ^ 0xFFFFFFFFu);
            s.Write(b, 0, b.Length);
        }

        private static void Put(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }
    }
}
