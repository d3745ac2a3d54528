// Replaces the flag pictures the common library carried for its countries: a small PNG drawn
// in three bands of the flag's main colours (enough for the country choice at first start).
using System;
using System.IO;
using System.IO.Compression;
using Telbebex.CommonLibrary.Enums;

namespace Telbebex.CommonLibrary.Helpers
{
    /// <summary>
    /// Draws a country's flag as a PNG of three bands (horizontal, or vertical where the flag is so).
    /// </summary>
    internal static class FlagImage
    {
        private const int Width = 48;
        private const int Height = 32;

        /// <summary>Gets the PNG bytes of the country's flag.</summary>
        public static byte[] Create(CountryEnums country)
        {
            (uint[] bands, bool vertical) = country switch
            {
                CountryEnums.Bulgaria => (new uint[] { 0xFFFFFF, 0x00966E, 0xD62612 }, false),
                CountryEnums.Russia => (new uint[] { 0xFFFFFF, 0x0039A6, 0xD52B1E }, false),
                CountryEnums.Greece => (new uint[] { 0x0D5EAF, 0xFFFFFF, 0x0D5EAF }, false),
                CountryEnums.Armenia => (new uint[] { 0xD90012, 0x0033A0, 0xF2A800 }, false),
                CountryEnums.Thailand => (new uint[] { 0xA51931, 0x2D2A4A, 0xA51931 }, false),
                CountryEnums.Vietnam => (new uint[] { 0xDA251D, 0xFFFF00, 0xDA251D }, false),
                CountryEnums.Romania => (new uint[] { 0x002B7F, 0xFCD116, 0xCE1126 }, true),
                CountryEnums.Ukraine => (new uint[] { 0x0057B7, 0x0057B7, 0xFFD700 }, false),
                CountryEnums.Serbia => (new uint[] { 0xC6363C, 0x0C4076, 0xFFFFFF }, false),
                CountryEnums.Kazakhstan => (new uint[] { 0x00AFCA, 0xFEC50C, 0x00AFCA }, false),
                CountryEnums.Kyrgyzstan => (new uint[] { 0xE8112D, 0xFFEF00, 0xE8112D }, false),
                CountryEnums.Georgia => (new uint[] { 0xFFFFFF, 0xFF0000, 0xFFFFFF }, false),
                CountryEnums.Moldova => (new uint[] { 0x0046AE, 0xFFD200, 0xCC092F }, true),
                CountryEnums.USA => (new uint[] { 0xB22234, 0xFFFFFF, 0x3C3B6E }, false),
                CountryEnums.SouthAfrica => (new uint[] { 0xE03C31, 0x007749, 0x001489 }, false),
                CountryEnums.Eu => (new uint[] { 0x003399, 0xFFCC00, 0x003399 }, false),
                _ => (new uint[] { 0xC0C0C0, 0xFFFFFF, 0xC0C0C0 }, false),
            };

            byte[] raw = new byte[Height * (1 + Width * 3)];
            for (int y = 0, i = 0; y < Height; y++)
            {
                raw[i++] = 0; // filter: none
                for (int x = 0; x < Width; x++)
                {
                    uint color = bands[vertical ? x * 3 / Width : y * 3 / Height];
                    raw[i++] = (byte)(color >> 16);
                    raw[i++] = (byte)(color >> 8);
                    raw[i++] = (byte)color;
                }
            }

            using MemoryStream png = new();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            byte[] header = new byte[13];
            WriteInt(header, 0, Width);
            WriteInt(header, 4, Height);
            header[8] = 8;  // bit depth
            header[9] = 2;  // colour type: RGB
            WriteChunk(png, "IHDR", header);
            using (MemoryStream data = new())
            {
                using (ZLibStream zlib = new(data, CompressionLevel.Optimal, true))
                {
                    zlib.Write(raw);
                }

                WriteChunk(png, "IDAT", data.ToArray());
            }

            WriteChunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = new byte[12 + data.Length];
            WriteInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)type[i];
            }

            Buffer.BlockCopy(data, 0, chunk, 8, data.Length);
            WriteInt(chunk, 8 + data.Length, (int)Crc32(chunk, 4, 4 + data.Length));
            stream.Write(chunk);
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint Crc32(byte[] buffer, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= buffer[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }

            return ~crc;
        }
    }
}
