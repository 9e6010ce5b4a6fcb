namespace System
{
    /// <summary>
    /// 32位整数拓展类。
    /// </summary>
    public static class Int32Extension
    {
        #region 方法

        /// <summary>
        /// 指定基数，将当前整数转换为其指定基数的等效字符串表示形式。
        /// </summary>
        /// <param name="value">数字。</param>
        /// <param name="radix">基数。</param>
        public static string ToString(this int value, int radix)
        {
            // The cast keeps the 32-bit pattern, so -1 in base 16 prints eight Fs.
            return ((uint) value).ToString(radix);
        }

        /// <summary>
        /// 指定字节序列，将当前整数转换为其字节形式。
        /// </summary>
        /// <param name="value">数值。</param>
        /// <param name="endian">字节序列。</param>
        public static byte[] ToByteArray(this int value, Endian endian)
        {
            // The conversion keeps the bits, so the bytes match the uint overload.
            return ((uint) value).ToByteArray(endian);
        }

        /// <summary>
        /// 颠倒位序。
        /// </summary>
        /// <param name="value">数值。</param>
        public static int Reverse(this int value)
        {
            // The uint overload does the work, and the bits are kept.
            return (int) ((uint) value).Reverse();
        }

        #endregion
    }
}
