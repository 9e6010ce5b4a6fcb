namespace System
{
    /// <summary>
    /// 64位长整数拓展类。
    /// </summary>
    public static class Int64Extension
    {
        #region 方法

        /// <summary>
        /// 指定基数，将当前整数转换为其指定基数的等效字符串表示形式。
        /// </summary>
        /// <param name="value">数字。</param>
        /// <param name="radix">基数。</param>
        public static string ToString(this long value, int radix)
        {
            // A negative value prints as its two's-complement bits, so -1 in base 16 gives sixteen
            // Fs.
            return ((ulong) value).ToString(radix);
        }

        /// <summary>
        /// 指定字节序列，将当前整数转换为其字节形式。
        /// </summary>
        /// <param name="value">数值。</param>
        /// <param name="endian">字节序列。</param>
        public static byte[] ToByteArray(this long value, Endian endian)
        {
            // The cast keeps all 64 bits, so negative values produce their two's-complement bytes.
            return ((ulong) value).ToByteArray(endian);
        }

        /// <summary>
        /// 颠倒位序。
        /// </summary>
        /// <param name="value">数值。</param>
        public static long Reverse(this long value)
        {
            // The reverse is done on the unsigned form, and the bits are kept when cast back.
            return (long) ((ulong) value).Reverse();
        }

        #endregion
    }
}
