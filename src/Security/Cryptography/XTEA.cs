/*
 * Replaces the TEA round with a variant that picks one of the four key words for each half-round
 * from the running sum. It keeps the base class's 8-byte ECB blocks, zero padding on encrypt and
 * Endian word order.
 */
using System.IO;

namespace System.Security.Cryptography
{
    public class XTEA : TEA
    {
        #region Constructors

        public XTEA() { }

        public XTEA(byte[] key)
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
            // The key words are in an array so the round can index them: sum & 3 picks one for y,
            // and (sum >> 11) & 3 picks one for z after sum has advanced.
            var key = new[] { key0, key1, key2, key3 };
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
                        for (var n = 0; n < Iteration; n++)
                        {
                            // The order is fixed: y uses the sum before the increment and z the
                            // sum after it. Decrypt undoes both steps around its decrement.
                            y += (((z << 4) ^ (z >> 5)) + z) ^ (sum + key[sum & 3]);
                            sum += 0x9E3779B9;
                            z += (((y << 4) ^ (y >> 5)) + y) ^ (sum + key[(sum >> 11) & 3]);
                        }
                        result.Write(y, this.Endian);
                        result.Write(z, this.Endian);
                    }
                }
                return result.ToArray();
            }
        }

        public override byte[] Decrypt(byte[] bytes)
        {
            // Input that is empty or not a multiple of 8 bytes gives an empty array.
            if (bytes.Length == 0) return new byte[0];
            if ((bytes.Length & 7) > 0) return new byte[0];
            uint key0 = Key.GetUInt32(Endian, 0);
            uint key1 = Key.GetUInt32(Endian, 4);
            uint key2 = Key.GetUInt32(Endian, 8);
            uint key3 = Key.GetUInt32(Endian, 12);
            var key = new[] { key0, key1, key2, key3 };
            uint sum = 0;

            // Starts from the sum Encrypt ends with, which is Iteration times the constant with
            // wraparound.
            for (var n = 0; n < Iteration; n++)
                sum += 0x9E3779B9;

            using (var result = new MemoryStream())
            {
                using (var stream = new MemoryStream(bytes))
                {
                    var buffer = new byte[8];
                    while (true)
                    {
                        var count = stream.Read(buffer, 0, 8);
                        // The length was checked to be a multiple of 8, so this only fires at the
                        // end with count 0, writing nothing and leaving the loop.
                        if (count < 8) { result.Write(buffer, 0, count); break; }

                        uint y = buffer.GetUInt32(Endian, 0);
                        uint z = buffer.GetUInt32(Endian, 4);

                        uint sum1 = sum;
                        for (var n = 0; n < Iteration; n++)
                        {
                            z -= (((y << 4) ^ (y >> 5)) + y) ^ (sum1 + key[(sum1 >> 11) & 3]);
                            sum1 -= 0x9E3779B9;
                            y -= (((z << 4) ^ (z >> 5)) + z) ^ (sum1 + key[sum1 & 3]);
                        }
                        // Any zero padding from Encrypt remains in the output.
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
