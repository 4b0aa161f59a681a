using System.IO;
using System.IO.Compression;

namespace VALSANO.Web.SmartBudget.KSPrimary
{
    /// <summary>
    /// Zip archives from the server (dictionary files) and the CRC32 that the server compares with.
    /// </summary>
    public static class KSZipHandler
    {
        private static uint[] s_crcTable;

        /// <summary>
        /// Extracts the single file of the archive to targetFile.
        /// </summary>
        public static void UnZip(string zipFile, string targetFile)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zipFile))
            {
                archive.Entries[0].ExtractToFile(targetFile, true);
            }
        }

        /// <summary>
        /// Decompresses data packed by Zipper.
        /// </summary>
        public static byte[] Decompress(byte[] data)
        {
            return Zipper.Decompress(data);
        }

        /// <summary>
        /// CRC32 of the (unzipped) file's contents.
        /// </summary>
        public static uint GetUnZippedCRC32(string fileName)
        {
            if (s_crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                s_crcTable = table;
            }
            uint crc = 0xFFFFFFFF;
            foreach (byte b in File.ReadAllBytes(fileName))
                crc = s_crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return ~crc;
        }
    }
}
