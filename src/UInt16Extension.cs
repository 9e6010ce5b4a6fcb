namespace System {
    /// <summary>
    ///     Provides extension methods for <see cref="UInt16" />.
    /// </summary>
    public static class UInt16Extension {
        /// <summary>
        ///     Converts the numeric value of the current 16-bit unsigned integer
        ///     to its equivalent string representation in the specified base.
        /// </summary>
        /// <param name="value">
        ///     The 16-bit unsigned integer value.
        /// </param>
        /// <param name="radix">
        ///     The base of the numeric string.
        /// </param>
        /// <returns>
        ///     The equivalent string representation in the specified base.
        /// </returns>
        public static string ToString(this ushort value, int radix) {
            // Widening to ulong keeps the value, so one converter serves every width. No padding
            // is added: 0x00FF in radix 16 gives "FF", not "00FF".
            return ((ulong)value).ToString(radix);
        }
        /// <summary>
        ///     Converts the current 16-bit unsigned integer to its equivalent byte array representation
        ///     in the specified endian-type.
        /// </summary>
        /// <param name="value">
        ///     The 16-bit unsigned integer value.
        /// </param>
        /// <param name="endian">
        ///     The endian-type.
        /// </param>
        /// <returns>
        ///     The equivalent byte array representation in the specified endian-type.
        /// </returns>
        public static byte[] ToByteArray(this ushort value, Endian endian) {
            // Any value other than Endian.Little gives big-endian order. For example, 0x1234 gives
            // { 0x34, 0x12 } for Little and { 0x12, 0x34 } otherwise.
            if(endian == Endian.Little) {
                return new byte[] { (byte)value, (byte)(value >> 8), };
            }
            return new byte[] { (byte)(value >> 8), (byte)value, };
        }
        /// <summary>
        ///     Reverses the bits of the specified 16-bit unsigned integer.
        /// </summary>
        /// <param name="value">
        ///     A 16-bit unsigned integer.
        /// </param>
        /// <returns>
        ///     The 16-bit unsigned integer whose bits are reversed.
        /// </returns>
        public static ushort Reverse(this ushort value) {
            // Each pass shifts rs left and appends the lowest remaining bit of value, so bit 0
            // ends at bit 15. For example, 0x1021 becomes 0x8408 and 0x0001 becomes 0x8000.
            ushort rs = 0;
            for(int i = 0; i < 16; i++) {
                rs <<= 1;
                rs |= (ushort)(value & 0x1);
                value >>= 1;
            }
            return rs;
        }
    }
}
