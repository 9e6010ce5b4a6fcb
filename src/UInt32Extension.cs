namespace System {
    /// <summary>
    ///     Provides extension methods for <see cref="UInt32" />.
    /// </summary>
    public static class UInt32Extension {
        /// <summary>
        ///     Converts the numeric value of the current 32-bit unsigned integer
        ///     to its equivalent string representation in the specified base.
        /// </summary>
        /// <param name="value">
        ///     The 32-bit unsigned integer value.
        /// </param>
        /// <param name="radix">
        ///     The base of the numeric string.
        /// </param>
        /// <returns>
        ///     The equivalent string representation in the specified base.
        /// </returns>
        public static string ToString(this uint value, int radix) {
            // Zero-extension to ulong keeps the value. The result has no leading zeros, so
            // 0x0000000A in radix 16 is "A".
            return ((ulong)value).ToString(radix);
        }
        /// <summary>
        ///     Converts the current 32-bit unsigned integer to its equivalent byte array representation
        ///     in the specified endian-type.
        /// </summary>
        /// <param name="value">
        ///     The 32-bit unsigned integer value.
        /// </param>
        /// <param name="endian">
        ///     The endian-type.
        /// </param>
        /// <returns>
        ///     The equivalent byte array representation in the specified endian-type.
        /// </returns>
        public static byte[] ToByteArray(this uint value, Endian endian) {
            // Any value other than Endian.Little yields big-endian. For example, 0x12345678 gives
            // { 0x78, 0x56, 0x34, 0x12 } for Little and { 0x12, 0x34, 0x56, 0x78 } otherwise.
            if(endian == Endian.Little) {
                return new byte[] { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24), };
            }
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value, };
        }
        /// <summary>
        ///     Reverses the bits of the specified 32-bit unsigned integer.
        /// </summary>
        /// <param name="value">
        ///     A 32-bit unsigned integer.
        /// </param>
        /// <returns>
        ///     The 32-bit unsigned integer whose bits are reversed.
        /// </returns>
        public static uint Reverse(this uint value) {
            // Moves the lowest bit of value into the lowest bit of rs on each pass. After 32
            // passes bit 0 sits at bit 31, so 0x00000001 becomes 0x80000000. Reversing twice
            // returns the original.
            uint rs = 0;
            for(int i = 0; i < 32; i++) {
                rs <<= 1;
                rs |= value & 0x1;
                value >>= 1;
            }
            return rs;
        }
    }
}
