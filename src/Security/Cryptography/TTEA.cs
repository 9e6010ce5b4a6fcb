/*
 * Adds a padded, chained mode on top of the TEA round. Encrypt builds a buffer of one header byte
 * whose low three bits hold the length of a zero tail, nine random bytes, the data and that zero
 * tail. It then enciphers the buffer 8 bytes at a time, so each block depends on the ciphertext
 * and the pre-cipher input of the block before it. Decrypt undoes the chaining, checks that the
 * tail is all zero, and strips the header and the tail.
 */
using System;
using System.IO;

namespace System.Security.Cryptography
{
    public class TTEA : TEA
    {
        #region Constructors

        public TTEA() { }

        public TTEA(byte[] key)
            : base(key)
        { }

        #endregion

        #region Methods

        public override byte[] Encrypt(byte[] bytes)
        {
            uint key0 = Key.GetUInt32(Endian, 0);
            uint key1 = Key.GetUInt32(Endian, 4);
            uint key2 = Key.GetUInt32(Endian, 8);
            uint key3 = Key.GetUInt32(Endian, 12);
            // Output size is the input plus 10 header bytes, rounded up to 8, so the zero tail is
            // 0 to 7 bytes. For 5 bytes: (5+17)&-8 = 16.
            using (var result = new MemoryStream((bytes.Length + 17) & -8))
            {
                // input has the same capacity as result, so the zero fill below stops at exactly
                // the padded length.
                using (var input = new MemoryStream(result.Capacity))
                {
                    var padding = new byte[10];
                    using (var rng = new RNGCryptoServiceProvider())
                    {
                        rng.GetBytes(padding);
                    }
                    // Operator precedence makes this (padding[0] & 0xF8) | (Capacity - Length -
                    // 10): random high bits plus a tail count of 0 to 7. For 5 bytes the count is
                    // 16 - 5 - 10 = 1.
                    input.Write((byte)(padding[0] & 0xF8 | result.Capacity - bytes.Length - 10));

                    int i;
                    // The post-increment makes the first index 1, so this writes padding[1]
                    // through padding[9] and completes the 10-byte header.
                    for (i = 0; i++ < 9; ) input.WriteByte(padding[i]);
                    input.Write(bytes);
                    while (input.Length < input.Capacity) input.Write((byte)0);
                    input.Seek(0, SeekOrigin.Begin);

                    var last = new byte[8];
                    var previous = new byte[8];
                    var xor = new byte[8];

                    while (result.Length < input.Length)
                    {
                        input.Read(xor, 0, 8);
                        // previous holds the last ciphertext block, which is zero for the first
                        // block, and is XORed in before the rounds.
                        for (i = 0; i < 8; ) xor[i] = (byte)(xor[i] ^ previous[i++]);

                        uint y = xor.GetUInt32(Endian, 0);
                        uint z = xor.GetUInt32(Endian, 4);

                        uint sum = 0;
                        for (var n = 0; n < this.Iteration; n++)
                        {
                            sum += 0x9E3779B9;
                            y += ((z << 4) + key0) ^ (z + sum) ^ ((z >> 5) + key1);
                            z += ((y << 4) + key2) ^ (y + sum) ^ ((y >> 5) + key3);
                        }
                        y.ToByteArray(Endian).CopyTo(previous, 0);
                        z.ToByteArray(Endian).CopyTo(previous, 4);

                        // last holds the prior block's pre-cipher input and is mixed into this
                        // output. It is overwritten only after that use, so the order of these
                        // steps matters.
                        for (i = 0; i < 8; ) previous[i] = (byte)(previous[i] ^ last[i++]);
                        xor.CopyTo(last, 0);
                        result.Write(previous);
                    }
                }
                return result.ToArray();
            }
        }

        public override byte[] Decrypt(byte[] bytes)
        {
            // Input shorter than two blocks, or not a multiple of 8 bytes, returns an empty array.
            if (bytes.Length < 16) return new byte[0];
            if ((bytes.Length & 7) > 0) return new byte[0];
            uint key0 = Key.GetUInt32(Endian, 0);
            uint key1 = Key.GetUInt32(Endian, 4);
            uint key2 = Key.GetUInt32(Endian, 8);
            uint key3 = Key.GetUInt32(Endian, 12);
            uint sum = 0;
            for (int i = 0; i < Iteration; )
            {
                sum += 0x9E3779B9;
                i++;
            }
            using (var result = new MemoryStream())
            {
                using (var stream = new MemoryStream(bytes))
                {
                    var last = new byte[8];
                    var previous = new byte[8];
                    var xor = new byte[8];
                    var buffer = new byte[8];

                    while (result.Length < stream.Length)
                    {
                        stream.Read(buffer, 0, 8);

                        int i;
                        for (i = 0; i < 8; i++)
                        {
                            // Inverts the encrypt side in three steps. XOR with the previous
                            // pre-cipher value, then decipher, which puts this block's pre-cipher
                            // value in last. Finally XOR with the previous ciphertext to get the
                            // plaintext.
                            xor[i] = (byte)(buffer[i] ^ last[i]);
                        }

                        uint y = xor.GetUInt32(Endian, 0);
                        uint z = xor.GetUInt32(Endian, 4);

                        uint sum1 = sum;
                        for (var n = 0; n < Iteration; n++)
                        {
                            z -= ((y << 4) + key2) ^ (y + sum1) ^ ((y >> 5) + key3);
                            y -= ((z << 4) + key0) ^ (z + sum1) ^ ((z >> 5) + key1);
                            sum1 -= 0x9E3779B9;
                        }

                        y.ToByteArray(Endian).CopyTo(last, 0);
                        z.ToByteArray(Endian).CopyTo(last, 4);

                        for (i = 0; i < 8; i++)
                        {
                            xor[i] = (byte)(last[i] ^ previous[i]);
                        }
                        buffer.CopyTo(previous, 0);
                        result.Write(xor);
                    }
                }

                result.Seek(0, SeekOrigin.Begin);
                // The low three bits of the first recovered byte give the tail length, and any
                // non-zero byte in that tail makes the method return an empty array.
                var tail = result.ReadByte() & 7;
                if (tail > 0)
                {
                    result.Seek(-tail, SeekOrigin.End);
                    while (result.Position < result.Length)
                    {
                        if (result.ReadByte() != 0) return new byte[0];
                    }
                }
                // Removes the 10 header bytes and the tail bytes. For 16 bytes with a tail of 1
                // that leaves 5.
                bytes = new byte[result.Length - 10 - tail];
                Array.Copy(result.ToArray(), 10, bytes, 0, bytes.Length);
                return bytes;
            }
        }

        #endregion
    }
}
