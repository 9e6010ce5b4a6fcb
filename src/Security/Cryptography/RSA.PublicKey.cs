/*
 * Imports an RSA public key from DER bytes, reading only the modulus and exponent. The parser
 * walks a fixed sequence of headers, matches each against exact byte values, and throws
 * NotSupportedException at the first one that differs.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace System.Security.Cryptography
{
    public static partial class RSAExtension
    {
        #region 方法

        /// <summary>
        /// 设置 X.509 公钥。
        /// </summary>
        /// <param name="rsa">RSA。</param>
        /// <param name="key">公钥。</param>
        public static void FromX509PublicKey(this RSA rsa, byte[] key)
        {
            using (var stream = new MemoryStream(key))
            using (var reader = new BinaryReader(stream))
            {
                // As in the private-key reader, ReadUInt16 is little-endian; this outer header
                // must use a one- or two-byte length form, whose bytes are skipped.
                switch (reader.ReadUInt16())
                {
                    case 0x8130:
                        reader.ReadByte();
                        break;

                    case 0x8230:
                        reader.ReadInt16();
                        break;

                    default:
                        throw new NotSupportedException();
                }

                if (!reader.ReadBytes(15).SequenceEqual(new byte[] { 0x30, 0x0D, 0x06, 0x09, 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x01, 0x01, 0x05, 0x00 }))
                {
                    throw new NotSupportedException();
                }

                // Next comes a 0x03 tag with a one- or two-byte length form, then a single 0x00
                // byte before the inner header.
                switch (reader.ReadUInt16())
                {
                    case 0x8103:
                        reader.ReadByte();
                        break;

                    case 0x8203:
                        reader.ReadInt16();
                        break;

                    default:
                        throw new NotSupportedException();
                }

                if (reader.ReadByte() != 0x00)
                {
                    throw new NotSupportedException();
                }

                switch (reader.ReadUInt16())
                {
                    case 0x8130:
                        reader.ReadByte();
                        break;

                    case 0x8230:
                        reader.ReadInt16();
                        break;

                    default:
                        throw new NotSupportedException();
                }

                int length;

                // The modulus integer must also use the longer length form: 0x8102 takes the next
                // byte as its length, 0x8202 the next two bytes big-endian.
                switch (reader.ReadUInt16())
                {
                    case 0x8102:
                        length = reader.ReadByte();
                        break;

                    case 0x8202:
                        length = (reader.ReadByte() << 8) | reader.ReadByte();
                        break;

                    default:
                        throw new NotSupportedException();
                }

                // At most one leading zero byte is dropped; a non-zero first byte is put back with
                // Seek so the modulus keeps it.
                if (reader.ReadByte() == 0x00)
                {
                    --length;
                }
                else
                {
                    reader.BaseStream.Seek(-1, SeekOrigin.Current);
                }

                var modulus = reader.ReadBytes(length);

                if (reader.ReadByte() != 0x02)
                {
                    throw new NotSupportedException();
                }

                // The exponent length is a single byte read right after its 0x02 tag, so 03 01 00
                // 01 yields the three bytes 01 00 01.
                rsa.ImportParameters(new RSAParameters()
                {
                    Modulus = modulus,
                    Exponent = reader.ReadBytes(reader.ReadByte())
                });
            }
        }

        #endregion
    }
}
