/*
 * Implements a 64-bit block cipher with a 128-bit key in ECB mode. Each 8-byte block is split into
 * two 32-bit words, read and written in the byte order given by Endian, and mixed for Iteration
 * rounds. Encrypt and Decrypt use the same key words and round constant and run the round steps in
 * opposite order. XTEA, XXTEA and TTEA derive from this class and reuse its Key, Iteration and
 * Endian settings.
 */
using System.IO;

namespace System.Security.Cryptography
{
    public class TEA
    {
        #region Properties

        /// <summary>
        /// Must hold at least 16 bytes, because four 32-bit words are read from offsets 0, 4, 8 and
        /// 12 on every call.
        /// </summary>
        public byte[] Key { get; set; }
        public int Iteration { get; set; }
        public Endian Endian { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Uses a new 16-byte key array and 16 rounds.
        /// </summary>
        public TEA()
            : this(new byte[16], 16)
        { }

        public TEA(byte[] key)
            : this(key, 16)
        { }

        public TEA(byte[] key, int iteration)
        {
            this.Key = key;
            this.Iteration = iteration;
        }

        #endregion

        #region Methods

        public virtual byte[] Encrypt(byte[] bytes)
        {
            uint key0 = Key.GetUInt32(Endian, 0);
            uint key1 = Key.GetUInt32(Endian, 4);
            uint key2 = Key.GetUInt32(Endian, 8);
            uint key3 = Key.GetUInt32(Endian, 12);
            using (var result = new MemoryStream())
            {
                using (var stream = new MemoryStream(bytes))
                {
                    var buffer = new byte[8];
                    while (stream.Position < stream.Length)
                    {
                        var count = stream.Read(buffer, 0, 8);
                        while (count < 8) buffer[count++] = 0;

                        uint y = buffer.GetUInt32(Endian, 0);
                        uint z = buffer.GetUInt32(Endian, 4);
                        uint sum = 0;
                        for (var n = 0; n < this.Iteration; n++)
                        {
                            sum += 0x9E3779B9;
                            y += ((z << 4) + key0) ^ (z + sum) ^ ((z >> 5) + key1);
                            z += ((y << 4) + key2) ^ (y + sum) ^ ((y >> 5) + key3);
                        }
                        result.Write(y, this.Endian);
                        result.Write(z, this.Endian);
                    }
                }
                return result.ToArray();
            }
        }

        public virtual byte[] Decrypt(byte[] bytes)
        {
            // Input that is empty or not a multiple of 8 bytes returns an empty array instead of
            // throwing.
            if (bytes.Length == 0) return new byte[0];
            if ((bytes.Length & 7) > 0) return new byte[0];
            uint key0 = Key.GetUInt32(Endian, 0);
            uint key1 = Key.GetUInt32(Endian, 4);
            uint key2 = Key.GetUInt32(Endian, 8);
            uint key3 = Key.GetUInt32(Endian, 12);
            // The starting sum equals the value Encrypt reaches after Iteration additions, so each
            // block's loop can step it back down.
            uint sum = 0;
            for (var n = 0; n < Iteration; n++)
            {
                sum += 0x9E3779B9;
            }
            using (var result = new MemoryStream())
            {
                using (var stream = new MemoryStream(bytes))
                {
                    var buffer = new byte[8];
                    while (stream.Position < stream.Length)
                    {
                        var count = stream.Read(buffer, 0, 8);
                        while (count < 8) buffer[count++] = 0;

                        uint y = buffer.GetUInt32(Endian, 0);
                        uint z = buffer.GetUInt32(Endian, 4);

                        uint sum1 = sum;
                        for (var n = 0; n < Iteration; n++)
                        {
                            z -= ((y << 4) + key2) ^ (y + sum1) ^ ((y >> 5) + key3);
                            y -= ((z << 4) + key0) ^ (z + sum1) ^ ((z >> 5) + key1);
                            sum1 -= 0x9E3779B9;
                        }
                        // Zero padding added by Encrypt remains in the output, so the caller must
                        // know the real length.
                        result.Write(y, this.Endian);
                        result.Write(z, this.Endian);
                    }
                }
                return result.ToArray();
            }
        }

        #endregion
    }
}
