using System.Text;

namespace System {
    /// <summary>
    ///     Provides extension methods for <see cref="UInt64" />.
    /// </summary>
    public static class UInt64Extension {
        /// <summary>
        ///     Converts the numeric value of the current 64-bit unsigned integer
        ///     to its equivalent string representation in the specified base.
        /// </summary>
        /// <param name="value">
        ///     The 64-bit unsigned integer value.
        /// </param>
        /// <param name="radix">
        ///     The base of the numeric string.
        /// </param>
        /// <returns>
        ///     The equivalent string representation in the specified base.
        /// </returns>
        public static string ToString(this ulong value, int radix) {
            if(radix < 2 || radix > 36) {
                throw new ArgumentException("The radix was not supported.");
            }
            StringBuilder strb = new StringBuilder();
            // The do-while runs at least once, so zero gives "0" rather than an empty string.
            // Digits come out least significant first, so each is inserted at the front. For
            // example, 10 in radix 2 yields 0, 1, 0, 1 and reads "1010".
            do {
                ulong d = value / (ulong)radix;
                // Same as value % radix, reusing the quotient already computed.
                ulong r = value - (d * (ulong)radix);
                if(r < 10) {
                    strb.Insert(0, r);
                }
                else {
                    // Digits 10 and up map to uppercase letters, with 10 as 'A' and 15 as 'F', so
                    // 255 in radix 16 is "FF".
                    strb.Insert(0, (char)('A' + r - 10));
                }
                value = d;
            } while(value > 0);
            return strb.ToString();
        }
        /// <summary>
        ///     Converts the current 64-bit unsigned integer to its equivalent byte array representation
        ///     in the specified endian-type.
        /// </summary>
        /// <param name="value">
        ///     The 64-bit unsigned integer value.
        /// </param>
        /// <param name="endian">
        ///     The endian-type.
        /// </param>
        /// <returns>
        ///     The equivalent byte array representation in the specified endian-type.
        /// </returns>
        public static byte[] ToByteArray(this ulong value, Endian endian) {
            // Any value other than Endian.Little gives big-endian, most significant byte first.
            // For example, 0x0102030405060708 starts with 0x08 for Little and with 0x01 otherwise.
            if(endian == Endian.Little) {
                return new byte[] { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24),
                    (byte)(value >> 32), (byte)(value >> 40), (byte)(value >> 48), (byte)(value >> 56), };
            }
            return new byte[] { (byte)(value >> 56), (byte)(value >> 48), (byte)(value >> 40), (byte)(value >> 32),
                    (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value, };
        }
        /// <summary>
        ///     Reverses the bits of the specified 64-bit unsigned integer.
        /// </summary>
        /// <param name="value">
        ///     A 64-bit unsigned integer.
        /// </param>
        /// <returns>
        ///     The 64-bit unsigned integer whose bits are reversed.
        /// </returns>
        public static ulong Reverse(this ulong value) {
            // After 64 passes bit 0 sits at bit 63, so 1 becomes 0x8000000000000000. Reversing
            // twice returns the original.
            ulong rs = 0;
            for(int i = 0; i < 64; i++) {
                rs <<= 1;
                rs |= value & 0x1;
                value >>= 1;
            }
            return rs;
        }
    }
}
