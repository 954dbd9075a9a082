// Stand-in of the ScreenshotManager plug-in (saves the screen to the phone's gallery), written from the calls that
// src/, the example and the tests make. It draws nothing: no renderer builds the screen's picture, so the file it
// writes is a real, valid PNG of the screen's size that is blank (opaque black).
using System.IO;
using System.IO.Compression;
using UnityEngine;

public static class ScreenshotManager
{
    static uint[] crcTable;

    /// Writes the picture of the screen (or of screenArea, when it has a size) as
    /// <persistentDataPath>/<albumName>/<fileName>. The file is a PNG whatever fileType says.
    public static void SaveScreenshot(string fileName, string albumName, string fileType, Rect screenArea)
    {
        int width = Screen.width;
        int height = Screen.height;
        if (screenArea.width >= 1f && screenArea.height >= 1f)
        {
            width = (int)screenArea.width;
            height = (int)screenArea.height;
        }
        string album = string.IsNullOrEmpty(albumName)
            ? Application.persistentDataPath
            : Path.Combine(Application.persistentDataPath, albumName);
        Directory.CreateDirectory(album);
        File.WriteAllBytes(Path.Combine(album, fileName), BlankPng(width, height));
    }

    /// An 8-bit RGB PNG of width x height black pixels.
    static byte[] BlankPng(int width, int height)
    {
        using (MemoryStream png = new MemoryStream())
        {
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);

            byte[] header = new byte[13];
            PutBigEndian(header, 0, (uint)width);
            PutBigEndian(header, 4, (uint)height);
            header[8] = 8;  // bits per sample
            header[9] = 2;  // colour type: RGB
            header[10] = 0; // deflate
            header[11] = 0; // filter method 0
            header[12] = 0; // no interlace
            WriteChunk(png, "IHDR", header);

            byte[] pixels;
            using (MemoryStream packed = new MemoryStream())
            {
                using (ZLibStream zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
                {
                    byte[] row = new byte[1 + width * 3]; // filter type 0, then black pixels
                    for (int y = 0; y < height; y++)
                        zlib.Write(row, 0, row.Length);
                }
                pixels = packed.ToArray();
            }
            WriteChunk(png, "IDAT", pixels);

            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
    }

    static void WriteChunk(Stream png, string type, byte[] data)
    {
        byte[] length = new byte[4];
        PutBigEndian(length, 0, (uint)data.Length);
        png.Write(length, 0, 4);

        byte[] typeBytes = new byte[] { (byte)type[0], (byte)type[1], (byte)type[2], (byte)type[3] };
        png.Write(typeBytes, 0, 4);
        png.Write(data, 0, data.Length);

        uint crc = Crc32(0xFFFFFFFFu, typeBytes);
        crc = Crc32(crc, data) ^ 0xFFFFFFFFu;
        byte[] crcBytes = new byte[4];
        PutBigEndian(crcBytes, 0, crc);
        png.Write(crcBytes, 0, 4);
    }

    /// Continues a CRC-32 (ISO 3309, the one PNG uses) over more bytes; start from 0xFFFFFFFF and invert at the end.
    static uint Crc32(uint crc, byte[] data)
    {
        if (crcTable == null)
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            crcTable = table;
        }
        foreach (byte b in data)
            crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
        return crc;
    }

    static void PutBigEndian(byte[] buffer, int offset, uint value)
    {
        buffer[offset] = (byte)(value >> 24);
        buffer[offset + 1] = (byte)(value >> 16);
        buffer[offset + 2] = (byte)(value >> 8);
        buffer[offset + 3] = (byte)value;
    }
}
