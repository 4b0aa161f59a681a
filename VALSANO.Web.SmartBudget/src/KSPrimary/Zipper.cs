/*
 * Compresses and decompresses whole byte arrays in memory with GZip; Decompress takes back what
 * Compress produces.
 */
using System.IO;
using System.IO.Compression;

namespace VALSANO.Web.SmartBudget.KSPrimary
{
    /// <summary>
    /// GZip compression of byte arrays (packed service data, primary files).
    /// </summary>
    public static class Zipper
    {
        public static byte[] Compress(byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                // The GZipStream is closed before ToArray, which flushes its last block and
                // trailer. ToArray still works on the MemoryStream that closing it also closed.
                using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
                    zip.Write(data, 0, data.Length);
                return output.ToArray();
            }
        }

        public static byte[] Decompress(byte[] data)
        {
            using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                // Input that is not GZip data throws InvalidDataException here.
                zip.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
