/*
 * Byte helpers: one formats a byte in a chosen radix through the ulong overload, and the other
 * mirrors the byte's bit order.
 */
namespace System
{
    /// <summary>
    /// 8位无符号整数拓展类。
    /// </summary>
    public static class ByteExtension
    {
        #region 方法

        /// <summary>
        /// 指定基数，将当前整数转换为其指定基数的等效字符串表示形式。
        /// </summary>
        /// <param name="value">数字。</param>
        /// <param name="radix">基数。</param>
        public static string ToString(this byte value, int radix)
        {
            return ((ulong) value).ToString(radix);
        }

        /// <summary>
        /// 颠倒位序。
        /// </summary>
        /// <param name="value">数值。</param>
        public static byte Reverse(this byte value)
        {
            byte r = 0;

            // Each pass shifts the result left and moves the lowest remaining bit of value into
            // it, so 0b00000001 becomes 0b10000000 and 0x0F becomes 0xF0.
            for (var i = 0; i < 8; ++i)
            {
                r <<= 1;
                r |= (byte) (value & 1);
                value >>= 1;
            }

            return r;
        }

        #endregion
    }
}
