// Stand-in for the Unity engine's Texture, Texture2D, RenderTexture, Material, RenderSettings and ScreenCapture (UnityEngine): plain C# that reads image sizes and writes real PNG files.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>An image asset: its size.</summary>
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>A texture whose size comes from its constructor or from the image bytes it loads.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Takes the size from a PNG (IHDR) or JPEG (SOFn) header; false when the bytes are neither.</summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ReadImageSize(data, out w, out h))
            {
                return false;
            }
            width = w;
            height = h;
            return true;
        }

        static bool ReadImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null)
            {
                return false;
            }
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G'
                && d[12] == 'I' && d[13] == 'H' && d[14] == 'D' && d[15] == 'R')
            {
                w = BigEndian(d, 16, 4);
                h = BigEndian(d, 20, 4);
                return w > 0 && h > 0;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    int marker = d[i + 1];
                    if (marker == 0xFF || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD8))
                    {
                        i += marker == 0xFF ? 1 : 2;
                        continue;
                    }
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = BigEndian(d, i + 5, 2);
                        w = BigEndian(d, i + 7, 2);
                        return w > 0 && h > 0;
                    }
                    i += 2 + BigEndian(d, i + 2, 2);
                }
            }
            return false;
        }

        static int BigEndian(byte[] d, int at, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++)
            {
                v = (v << 8) | d[at + i];
            }
            return v;
        }

        /// <summary>A valid PNG of the texture's size, all black (pixels are not kept).</summary>
        public byte[] EncodeToPNG()
        {
            int w = System.Math.Max(1, width), h = System.Math.Max(1, height);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            PutBigEndian(header, 0, (uint)w);
            PutBigEndian(header, 4, (uint)h);
            header[8] = 8; // bit depth
            header[9] = 2; // colour type RGB
            WriteChunk(png, "IHDR", header);
            var packed = new MemoryStream();
            using (var zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                // Each row: filter byte 0, then 3 bytes a pixel.
                var row = new byte[1 + 3 * w];
                for (int y = 0; y < h; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[4];
            PutBigEndian(buf, 0, (uint)data.Length);
            s.Write(buf);
            var typed = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                typed[i] = (byte)type[i];
            }
            System.Array.Copy(data, 0, typed, 4, data.Length);
            s.Write(typed);
            PutBigEndian(buf, 0, Crc32(typed));
            s.Write(buf);
        }

        static void PutBigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static uint[] crcTable;

        static uint Crc32(byte[] data)
        {
            if (crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in data)
            {
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }
    }

    /// <summary>A texture cameras and video can draw into; here it only has a size.</summary>
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>Surface settings a renderer draws with: its colour.</summary>
    public class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
        }

        /// <summary>A copy of another material's settings.</summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }

        /// <summary>Blends the colour between two materials, t clamped to [0, 1].</summary>
        public void Lerp(Material start, Material end, float t)
        {
            color = Color.Lerp(start.color, end.color, t);
        }
    }

    /// <summary>Scene-wide render settings.</summary>
    public static class RenderSettings
    {
        public static Material skybox;
    }

    /// <summary>Pictures of the screen: a blank texture of the screen's size.</summary>
    public static class ScreenCapture
    {
        public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(Screen.width, Screen.height);
    }
}
