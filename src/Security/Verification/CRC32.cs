/*
 * Computes 32-bit CRCs over byte ranges, either bit by bit or eight bits at a time through a
 * 256-entry table. The register's start value, the final XOR, and reflection of the input and
 * output are all configurable, and Create maps a set of names to parameter sets. The register
 * shifts left, top bit first. RefIn and RefOut pass each byte and the result through Reverse to
 * produce the reflected variants.
 */
using System;

namespace System.Security.Verification
{
    public class CRC32
    {
        public uint Polynomial { get; set; }
        public uint XorIn { get; set; }
        public uint XorOut { get; set; }
        public bool RefIn { get; set; }
        public bool RefOut { get; set; }

        /// <summary>
        /// With this constructor XorIn and XorOut stay 0 and both reflection flags stay false.
        /// </summary>
        public CRC32(uint polynomial)
        {
            Polynomial = polynomial;
        }

        public CRC32(uint polynomial, uint xorIn, uint xorOut)
            : this(polynomial)
        {
            XorIn = xorIn;
            XorOut = xorOut;
        }

        public CRC32(uint polynomial, uint xorIn, uint xorOut, bool refIn, bool refOut)
            : this(polynomial, xorIn, xorOut)
        {
            RefIn = refIn;
            RefOut = refOut;
        }

        /// <summary>
        /// Each entry is what eight bit steps do to a register starting at 0. An entry depends only
        /// on Polynomial, so one table serves every XorIn, XorOut and reflection choice for that
        /// polynomial, but it must be rebuilt if Polynomial changes.
        /// </summary>
        public uint[] CreateTable()
        {
            var table = new uint[256];
            for (var i = 0; i < 256; i++)
            {
                table[i] = GetChecksum((byte)i, 0);
            }
            return table;
        }

        public uint GetChecksum(byte b, uint checksum)
        {
            // The byte is moved to the top bits so that each step compares its next bit with the
            // register's top bit. GetChecksum(0, 0) stays 0.
            var v = (uint)b << 24;
            for (var i = 0; i < 8; i++)
            {
                if (((v ^ checksum) & 0x80000000) > 0)
                {
                    checksum = (checksum << 1) ^ Polynomial;
                }
                else
                {
                    checksum = checksum << 1;
                }
                v = v << 1;
            }
            return checksum;
        }

        public uint GetChecksum(byte[] bytes)
        {
            return GetChecksum(bytes, 0, bytes.Length);
        }

        public uint GetChecksum(byte[] bytes, int index, int count)
        {
            uint checksum = XorIn;
            var i = index;
            // With count 0 the loop is skipped and the result comes from XorIn, RefOut and XorOut
            // alone.
            while (--count >= 0)
            {
                checksum = GetChecksum(RefIn ? bytes[i].Reverse() : bytes[i], checksum);
                i++;
            }
            return (RefOut ? checksum.Reverse() : checksum) ^ XorOut;
        }

        public uint GetChecksum(byte[] bytes, uint[] table)
        {
            return GetChecksum(bytes, 0, bytes.Length, table);
        }

        public uint GetChecksum(byte[] bytes, int index, int count, uint[] table)
        {
            uint checksum = XorIn;
            var i = index;
            while (--count >= 0)
            {
                // The register's top byte XORed with the input byte indexes the table. This
                // replaces the eight steps of the bitwise overload and gives the same result.
                checksum = table[(checksum >> 24) ^ (RefIn ? bytes[i].Reverse() : bytes[i])] ^ (checksum << 8);
                i++;
            }
            return (RefOut ? checksum.Reverse() : checksum) ^ XorOut;
        }

        public static CRC32 Create(string algName)
        {
            // Names must match exactly, including case. An unknown name returns null, so callers
            // must check the result before use.
            switch (algName)
            {
                case "CRC-32":
                case "CRC-32/ADCCP":
                case "PKZIP":
                    return new CRC32(0x04C11DB7, 0xFFFFFFFF, 0xFFFFFFFF, true, true);
                case "CRC-32/BZIP2":
                case "CRC-32/AAL5":
                case "CRC-32/DECT-B":
                case "B-CRC-32":
                    return new CRC32(0x04C11DB7, 0xFFFFFFFF, 0xFFFFFFFF, false, false);
                case "CRC-32C":
                case "CRC-32/ISCSI":
                case "CRC-32/CASTAGNOLI":
                    return new CRC32(0x1EDC6F41, 0xFFFFFFFF, 0xFFFFFFFF, true, true);
                case "CRC-32D":
                    return new CRC32(0xA833982B, 0xFFFFFFFF, 0xFFFFFFFF, true, true);
                case "CRC-32/MPEG-2":
                    return new CRC32(0x04C11DB7, 0xFFFFFFFF, 0x00000000, false, false);
                case "CRC-32/POSIX":
                case "CKSUM":
                    return new CRC32(0x04C11DB7, 0x00000000, 0xFFFFFFFF, false, false);
                case "CRC-32Q":
                    return new CRC32(0x814141AB, 0x00000000, 0x00000000, false, false);
                case "JAMCRC":
                    return new CRC32(0x04C11DB7, 0xFFFFFFFF, 0x00000000, true, true);
                case "XFER":
                    return new CRC32(0x000000AF, 0x00000000, 0x00000000, false, false);
                default:
                    return null;
            }
        }
    }
}
