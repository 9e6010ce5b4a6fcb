namespace System
{
    /// <summary>
    /// 16位短整数拓展类。
    /// </summary>
    public static class Int16Extension
    {
        #region 方法

        /// <summary>
        /// 指定基数，将当前整数转换为其指定基数的等效字符串表示形式。
        /// </summary>
        /// <param name="value">数字。</param>
        /// <param name="radix">基数。</param>
        public static string ToString(this short value, int radix)
        {
            // The cast keeps the 16-bit pattern, so -1 gives 16 one-bits in base 2.
            return ((ushort) value).ToString(radix);
        }

        /// <summary>
        /// 指定字节序列，将当前整数转换为其字节形式。
        /// </summary>
        /// <param name="value">数值。</param>
        /// <param name="endian">字节序列。</param>
        public static byte[] ToByteArray(this short value, Endian endian)
        {
            // The cast keeps the two-byte pattern, so the byte form of a negative value matches
            // the unsigned one.
            return ((ushort) value).ToByteArray(endian);
        }

        /// <summary>
        /// 颠倒位序。
        /// </summary>
        /// <param name="value">数值。</param>
        public static short Reverse(this short value)
        {
            // This uses the ushort overload, and the cast back keeps the bits.
            return (short) ((ushort) value).Reverse();
        }

        #endregion
    }
}
