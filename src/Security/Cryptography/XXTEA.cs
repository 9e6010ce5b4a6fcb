/*
 * Treats the whole input as one block of 32-bit words rather than as 8-byte pieces. In each round
 * every word is mixed with both neighbours and with a key word chosen from the running sum and the
 * word's index, and the last word wraps around to the first. The round count comes from the word
 * count, and this class never reads Iteration. Decrypt replays the rounds from the last word back
 * to the first while counting the sum down.
 */
using System.IO;

namespace System.Security.Cryptography
{
    public class XXTEA : TEA
    {
        #region Constructors

        public XXTEA() { }

        public XXTEA(byte[] key)
            : base(key)
        { }

        #endregion

        #region Methods

        public override byte[] Encrypt(byte[] bytes)
        {
            if (bytes.Length == 0) return new byte[0];
            uint key0 = Key.GetUInt32(Endian, 0);
            uint key1 = Key.GetUInt32(Endian, 4);
            uint key2 = Key.GetUInt32(Endian, 8);
            uint key3 = Key.GetUInt32(Endian, 12);
            var key = new[] { key0, key1, key2, key3 };

            using (var result = new MemoryStream())
            {
                // The word count comes from the byte count padded to a multiple of 8, so the
                // ciphertext is a multiple of 8 bytes too.
                var buffer = new uint[(bytes.Length + 7) >> 3 << 1];
                using (var stream = new MemoryStream())
                {
                    stream.Write(bytes);
                    while ((stream.Length & 7) > 0) stream.WriteByte(0);
                    stream.Seek(0, SeekOrigin.Begin);
                    for (int i = 0; i < buffer.Length; buffer[i++] = stream.ReadUInt32(Endian)) ;
                }

                int end = buffer.Length - 1;
                // Fewer words get more rounds: 2 words run 6 + 52/2 = 32 rounds, and 20 words run
                // 6 + 2 = 8.
                int times = 6 + 52 / buffer.Length;
                uint sum = 0;
                while (times-- > 0)
                {
                    uint last = buffer[end];
                    // One selector per round comes from bits 2-3 of the new sum, and each word
                    // XORs the low bits of its index into it.
                    uint index = ((sum += 0x9E3779B9) >> 2) & 3;
                    for (int i = 0; i < end; i++)
                    {
                        uint next = buffer[i + 1];
                        // last is the word just updated in this round, and next is the following
                        // word, not yet touched.
                        buffer[i] += ((last >> 5 ^ next << 2) + (next >> 3 ^ last << 4)) ^ ((sum ^ next) + (key[(i & 3) ^ index] ^ last));
                        last = buffer[i];
                    }

                    buffer[end] += ((last >> 5 ^ buffer[0] << 2) + (buffer[0] >> 3 ^ last << 4)) ^ ((sum ^ buffer[0]) + (key[(end & 3) ^ index] ^ last));
                }

                foreach (var x in buffer) result.Write(x, this.Endian);
                return result.ToArray();
            }
        }

        public override byte[] Decrypt(byte[] bytes)
        {
            if (bytes.Length == 0) return new byte[0];
            if ((bytes.Length & 7) > 0) return new byte[0];
            uint key0 = Key.GetUInt32(Endian, 0);
            uint key1 = Key.GetUInt32(Endian, 4);
            uint key2 = Key.GetUInt32(Endian, 8);
            uint key3 = Key.GetUInt32(Endian, 12);
            var key = new[] { key0, key1, key2, key3 };

            using (var result = new MemoryStream())
            {
                // The input is a multiple of 8, so this gives exactly one word per 4 bytes and the
                // zero-fill loop adds nothing.
                var buffer = new uint[(bytes.Length + 3) >> 2];
                using (var stream = new MemoryStream())
                {
                    stream.Write(bytes);
                    while ((stream.Length & 7) > 0) stream.WriteByte(0);
                    stream.Seek(0, SeekOrigin.Begin);
                    for (int i = 0; i < buffer.Length; buffer[i++] = stream.ReadUInt32(Endian)) ;
                }

                int end = buffer.Length - 1;
                int times = 6 + 52 / (end + 1);
                uint sum = 0;
                for (var i = 0; i < times; )
                {
                    sum += 0x9E3779B9;
                    i++;
                }
                // The constant is odd, so the sum returns to zero only after exactly times
                // subtractions, matching the number of encrypt rounds.
                while (sum != 0)
                {
                    uint index = (sum >> 2) & 3;
                    uint next = buffer[0];
                    for (int i = end; i > 0; i--)
                    {
                        uint last = buffer[i - 1];
                        // Runs the encrypt step backwards: next is the word to the right, already
                        // restored, and last is the still-enciphered word to the left.
                        buffer[i] -= ((last >> 5 ^ next << 2) + (next >> 3 ^ last << 4)) ^ ((sum ^ next) + (key[(i & 3) ^ index] ^ last));
                        next = buffer[i];
                    }

                    // (0 & 3) ^ index is index. buffer[end] has already been restored to its
                    // start-of-round value, which is what encrypt used for word 0.
                    buffer[0] -= ((buffer[end] >> 5 ^ next << 2) + (next >> 3 ^ buffer[end] << 4)) ^ ((sum ^ next) + (key[index] ^ buffer[end]));
                    sum -= 0x9E3779B9;
                }

                foreach (var x in buffer) result.Write(x, this.Endian);
                return result.ToArray();
            }
        }

        #endregion
    }
}
