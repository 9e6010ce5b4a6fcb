/*
 * Loads an RSA private key from DER bytes by parsing the structure by hand. FromPKCS8PrivateKey
 * checks and skips an outer wrapper, then hands the remaining bytes to FromPKCS1PrivateKey, which
 * reads eight integers and imports them with ImportParameters. Any unexpected tag or fixed byte
 * sequence raises NotSupportedException.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace System.Security.Cryptography
{
    public static partial class RSAExtension
    {
        #region 方法

        /// <summary>
        /// 设置 PKCS8 私钥。
        /// </summary>
        /// <param name="rsa">RSA。</param>
        /// <param name="key">私钥。</param>
        public static void FromPKCS8PrivateKey(this RSA rsa, byte[] key)
        {
            using (var stream = new MemoryStream(key))
            using (var reader = new BinaryReader(stream))
            {
                // BinaryReader is little-endian, so 0x8130 means the bytes 0x30 then 0x81; 0x81
                // says one length byte follows and 0x82 says two, and those length bytes are
                // skipped. Any other start, including a one-byte length, is rejected.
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

                // The next three bytes must be exactly 02 01 00, and then a fixed 15-byte header
                // must match byte for byte.
                if (!reader.ReadBytes(3).SequenceEqual(new byte[] { 0x02, 0x01, 0x00 }))
                {
                    throw new NotSupportedException();
                }

                if (!reader.ReadBytes(15).SequenceEqual(new byte[] { 0x30, 0x0D, 0x06, 0x09, 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x01, 0x01, 0x05, 0x00 }))
                {
                    throw new NotSupportedException();
                }

                if (reader.ReadByte() != 0x04)
                {
                    throw new NotSupportedException();
                }

                // After the 0x04 tag, a 0x81 or 0x82 length form has its extra bytes skipped; any
                // other byte counts as the length itself. Whatever that length says, everything
                // left in the stream is passed on.
                switch (reader.ReadByte())
                {
                    case 0x81:
                        reader.ReadByte();
                        break;

                    case 0x82:
                        reader.ReadUInt16();
                        break;
                }

                FromPKCS1PrivateKey(rsa, reader.ReadBytes((int) (stream.Length - stream.Position)));
            }
        }

        /// <summary>
        /// 设置 PKCS1 私钥。
        /// </summary>
        /// <param name="rsa">RSA。</param>
        /// <param name="key">私钥。</param>
        public static void FromPKCS1PrivateKey(this RSA rsa, byte[] key)
        {
            using (var stream = new MemoryStream(key))
            using (var reader = new BinaryReader(stream))
            {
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

                if (!reader.ReadBytes(3).SequenceEqual(new byte[] { 0x02, 0x01, 0x00 }))
                {
                    throw new NotSupportedException();
                }

                var queue = new Queue<byte[]>();
                // Eight integers follow, each after a 0x02 byte, and are taken off the queue below
                // as modulus, exponent, D, P, Q, DP, DQ and InverseQ.
                for (var i = 0; i < 8; ++i)
                {
                    if (reader.ReadByte() != 0x02)
                    {
                        throw new NotSupportedException();
                    }

                    int length = reader.ReadByte();
                    if (length == 0x81)
                    {
                        length = reader.ReadByte();
                    }
                    else if (length == 0x82)
                    {
                        // The two-byte form is big-endian: bytes 0x01 0x01 give a length of 257.
                        length = ((reader.ReadByte() << 8) | reader.ReadByte());
                    }

                    // Each leading zero byte is skipped and shortens the length by one; the loop
                    // also consumes the first non-zero byte, so the Seek puts it back. Example:
                    // length 129 with one leading zero reads 128 bytes.
                    while (reader.ReadByte() == 0x00)
                    {
                        --length;
                    }

                    reader.BaseStream.Seek(-1, SeekOrigin.Current);
                    queue.Enqueue(reader.ReadBytes(length));
                }

                // ImportParameters expects big-endian unsigned arrays whose sizes match the key
                // size: D as long as the modulus, the other private values half as long. A value
                // that is smaller gets its zero bytes back in front.
                var modulus = queue.Dequeue();
                // Example: a 256-byte modulus gives half 128, and a 255-byte modulus also gives
                // 128 because the division rounds up.
                int half = (modulus.Length + 1) / 2;
                rsa.ImportParameters(new RSAParameters()
                {
                    Modulus = modulus,
                    Exponent = queue.Dequeue(),
                    D = PadLeft(queue.Dequeue(), modulus.Length),
                    P = PadLeft(queue.Dequeue(), half),
                    Q = PadLeft(queue.Dequeue(), half),
                    DP = PadLeft(queue.Dequeue(), half),
                    DQ = PadLeft(queue.Dequeue(), half),
                    InverseQ = PadLeft(queue.Dequeue(), half)
                });
            }
        }

        /// <summary>
        /// Copies the bytes to the end of a zero-filled array of the given size; input already at
        /// or above that size comes back as an equal-length copy and is never cut.
        /// </summary>
        private static byte[] PadLeft(byte[] bytes, int size)
        {
            var result = new byte[Math.Max(size, bytes.Length)];
            bytes.CopyTo(result, result.Length - bytes.Length);
            return result;
        }

        #endregion
    }
}
