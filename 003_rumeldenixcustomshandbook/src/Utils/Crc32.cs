/*
 * Computes the standard reflected CRC-32 (polynomial 0xEDB88320) of a file. It reads the file in
 * chunks and feeds each chunk through a 256-entry lookup table that the static constructor builds
 * once.
 */
using System;
using System.IO;
using JavaException = Java.Lang.Exception;

namespace ru.meldenix.customs.handbook.Utils
{
    internal class Crc32
    {
        private static readonly uint[] crc32_table;

        /// <summary>
        /// Each table entry is the CRC remainder of one byte value, worked out bit by bit with
        /// eight shift-and-conditional-XOR steps.
        /// </summary>
        static Crc32()
        {
            crc32_table = new uint[256];
            uint crc;
            for (uint i = 0; i < 256; i++)
            {
                crc = i;
                for (int j = 0; j < 8; j++)
                {
                    crc = ((crc & 0x0001) == 0x0001) ? (crc >> 1) ^ 0xEDB88320 : (crc >> 1);
                }
                crc32_table[i] = crc;
            }
        }

        public uint GetFileCrc(string fileName, int arrayLength)
        {
            byte[] buffer = new byte[arrayLength];
            int bytesRead;
            // The register starts at all ones, and the final XOR at the end inverts it again, as
            // standard CRC-32 requires.
            uint crc = uint.MaxValue;

            // FileShare.None opens the file for exclusive use, so opening fails if another handle
            // has it open; arrayLength sets both the read chunk size and the stream buffer size.
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None, arrayLength))
            {
                using (BinaryReader reader = new BinaryReader(fileStream))
                {
                    while ((bytesRead = reader.Read(buffer, 0, arrayLength)) != 0)
                    {
                        // Only bytesRead bytes are passed on, so a short last chunk never hashes
                        // stale bytes left in the buffer.
                        crc = GetCrc(crc, buffer, bytesRead);
                    }
                }
            }

            return (crc ^ uint.MaxValue);
        }

        private uint GetCrc(uint oldCrc, byte[] buffer, int bufsize)
        {
            uint crc = oldCrc;

            for (uint i = 0; i < bufsize; i++)
            {
                // The low byte of the register XOR the input byte picks the table entry, which is
                // XORed into the register shifted right by eight.
                crc = (crc >> 8) ^ crc32_table[(crc & 0xff) ^ buffer[i]];
            }
            return crc;
        }
    }
}
