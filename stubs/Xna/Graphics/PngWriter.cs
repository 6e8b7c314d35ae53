// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): writes a texture's kept pixels as a
// PNG file for Texture2D.Save (8-bit RGB, zlib stream made with DeflateStream).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Microsoft.Xna.Framework.Graphics
{
    internal static class PngWriter
    {
        static readonly uint[] crcTable = MakeCrcTable();

        /// <summary>
        /// Writes colour type 2, 8-bit RGB with no alpha channel, so each pixel's alpha is dropped
        /// from the saved file.
        /// </summary>
        internal static void Write(string fileName, int width, int height, Color[] pixels)
        {
            // Each row starts with filter type 0, then R, G, B per pixel.
            byte[] raw = new byte[height * (1 + width * 3)];
            int o = 0;
            for (int y = 0; y < height; y++)
            {
                raw[o++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw[o++] = c.R;
                    raw[o++] = c.G;
                    raw[o++] = c.B;
                }
            }

            using (FileStream file = File.Create(fileName))
            {
                file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                MemoryStream header = new MemoryStream();
                WriteBigEndian(header, (uint)width);
                WriteBigEndian(header, (uint)height);
                header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
                WriteChunk(file, "IHDR", header.ToArray());
                WriteChunk(file, "IDAT", Zlib(raw));
                WriteChunk(file, "IEND", new byte[0]);
            }
        }

        static byte[] Zlib(byte[] data)
        {
            MemoryStream z = new MemoryStream();
            z.WriteByte(0x78);
            z.WriteByte(0x9C);
            using (DeflateStream deflate = new DeflateStream(z, CompressionMode.Compress, true))
                deflate.Write(data, 0, data.Length);
            uint a = 1, b = 0;
            foreach (byte d in data)
            {
                a = (a + d) % 65521;
                b = (b + a) % 65521;
            }
            WriteBigEndian(z, (b << 16) | a);
            return z.ToArray();
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            WriteBigEndian(s, (uint)data.Length);
            s.Write(typeBytes, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte t in typeBytes) crc = crcTable[(crc ^ t) & 0xFF] ^ (crc >> 8);
            foreach (byte t in data) crc = crcTable[(crc ^ t) & 0xFF] ^ (crc >> 8);
            WriteBigEndian(s, crc ^ 0xFFFFFFFF);
        }

        static void WriteBigEndian(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24));
            s.WriteByte((byte)(v >> 16));
            s.WriteByte((byte)(v >> 8));
            s.WriteByte((byte)v);
        }

        static uint[] MakeCrcTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            return table;
        }
    }
}
