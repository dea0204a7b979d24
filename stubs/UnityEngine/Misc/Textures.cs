// Stand-in for UnityEngine.Texture, Texture2D, TextureFormat and Sprite: sizes and encoded bytes kept, no pixels drawn.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

    public class Texture2D : Texture
    {
        byte[] encoded;

        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The format and mipChain arguments are ignored here, while Unity builds the texture with
        /// that format and its mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        // Reads the size from PNG or JPEG data; other data leaves Unity's 8x8 error texture and returns false.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ImageSize(data, out w, out h)) { width = height = 8; encoded = null; return false; }
            width = w; height = h; encoded = (byte[])data.Clone();
            return true;
        }

        /// <summary>
        /// Gives back the loaded PNG bytes unchanged. A texture from JPEG, from failed input or
        /// never loaded gets a blank PNG of its size instead. Unity encodes the texture's actual
        /// pixels.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            if (encoded != null && encoded.Length > 8 && encoded[0] == 0x89 && encoded[1] == 'P') return (byte[])encoded.Clone();
            return BlankPng(Math.Max(width, 1), Math.Max(height, 1));
        }

        static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null) return false;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = BigEndian(d, 16); h = BigEndian(d, 20);
                return w > 0 && h > 0;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length && d[i] == 0xFF)
                {
                    int marker = d[i + 1], len = (d[i + 2] << 8) | d[i + 3];
                    bool sof = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                    if (sof) { h = (d[i + 5] << 8) | d[i + 6]; w = (d[i + 7] << 8) | d[i + 8]; return w > 0 && h > 0; }
                    i += 2 + len;
                }
            }
            return false;
        }

        static int BigEndian(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

        // A valid PNG of the texture's size, every pixel transparent black.
        static byte[] BlankPng(int w, int h)
        {
            var raw = new byte[(long)h * (1 + w * 4)];
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            PutBigEndian(ihdr, 0, w); PutBigEndian(ihdr, 4, h);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void PutBigEndian(byte[] d, int i, int v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            PutBigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            var body = new byte[4 + data.Length];
            Array.Copy(head, 4, body, 0, 4); Array.Copy(data, 0, body, 4, data.Length);
            var crc = new byte[4];
            PutBigEndian(crc, 0, (int)Crc32.Compute(body));
            s.Write(head, 0, 8); s.Write(data, 0, data.Length); s.Write(crc, 0, 4);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            // The pivot and pixelsPerUnit arguments are dropped here, while Unity's sprite keeps
            // both.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    internal static class Crc32
    {
        static readonly uint[] table = MakeTable();

        static uint[] MakeTable()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }

        public static uint Compute(byte[] data)
        {
            uint c = 0xFFFFFFFFu;
            foreach (var b in data) c = table[(c ^ b) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }
    }
}
