using System.Text;

namespace System
{
    /// <summary>
    /// 字节数组扩展
    /// </summary>
    public static class ByteArrayExtension
    {
        #region 方法

        /// <summary>
        /// 16位短整数
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <param name="endian">字节序列</param>
        public static short GetInt16(this byte[] bytes, Endian endian)
        {
            return GetInt16(bytes, endian, 0);
        }

        /// <summary>
        /// 16位短整数
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <param name="endian">字节序列</param>
        /// <param name="index">起始索引</param>
        public static short GetInt16(this byte[] bytes, Endian endian, int index)
        {
            // Little endian puts the low byte first; for bytes 0x34,0x12 it gives 0x1234, and big
            // endian gives 0x3412. The index must leave room for two bytes, or the array access
            // throws.
            if (endian == Endian.Little)
            {
                // The result is cast to short, so 0xFF,0xFF reads as -1 rather than 65535.
                return (short) (
                    bytes[index++] <<  0 |
                    bytes[index  ] <<  8);
            }

            return (short) (
                bytes[index++] <<  8 |
                bytes[index  ] <<  0);
        }

        /// <summary>
        /// 16位无符号短整数
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <param name="endian">字节序列</param>
        public static ushort GetUInt16(this byte[] bytes, Endian endian)
        {
            // The cast to ushort keeps the bit pattern, so a read of -1 comes back as 65535.
            return (ushort) GetInt16(bytes, endian);
        }

        /// <summary>
        /// 16位无符号短整数
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <param name="endian">字节序列</param>
        /// <param name="index">起始索引</param>
        public static ushort GetUInt16(this byte[] bytes, Endian endian, int index)
        {
            return (ushort) GetInt16(bytes, endian, index);
        }

        /// <summary>
        /// 32位整数
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <param name="endian">字节序列</param>
        public static int GetInt32(this byte[] bytes, Endian endian)
        {
            return GetInt32(bytes, endian, 0);
        }

        /// <summary>
        /// 32位整数
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <param name="endian">字节序列</param>
        /// <param name="index">起始索引</param>
        public static int GetInt32(this byte[] bytes, Endian endian, int index)
        {
            // This needs four bytes from index. In little endian, 0x78,0x56,0x34,0x12 gives
            // 0x12345678.
            if (endian == Endian.Little)
            {
                // The shift by 24 sets the sign bit directly, so the result needs no cast to come
                // out negative when the top byte is 0x80 or more.
                return (
                    bytes[index++] <<  0 |
                    bytes[index++] <<  8 |
                    bytes[index++] << 16 |
                    bytes[index  ] << 24);
            }

            return (
                bytes[index++] << 24 |
                bytes[index++] << 16 |
                bytes[index++] <<  8 |
                bytes[index  ] <<  0);
        }

        /// <summary>
        /// 32位无符号整数
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <param name="endian">字节序列</param>
        public static uint GetUInt32(this byte[] bytes, Endian endian)
        {
            // The cast keeps the bits, so -1 becomes 4294967295.
            return (uint) GetInt32(bytes, endian);
        }

        /// <summary>
        /// 32位无符号整数
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <param name="endian">字节序列</param>
        /// <param name="index">起始索引</param>
        public static uint GetUInt32(this byte[] bytes, Endian endian, int index)
        {
            return (uint) GetInt32(bytes, endian, index);
        }

        /// <summary>
        /// 64位长整数
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <param name="endian">字节序列</param>
        public static long GetInt64(this byte[] bytes, Endian endian)
        {
            return GetInt64(bytes, endian, 0);
        }

        /// <summary>
        /// 64位长整数
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <param name="endian">字节序列</param>
        /// <param name="index">起始索引</param>
        public static long GetInt64(this byte[] bytes, Endian endian, int index)
        {
            // The two 4-byte halves are read in the same byte order as the whole value, so eight
            // bytes are needed from index.
            if (endian == Endian.Little)
            {
                // The low half must be read unsigned, because a sign-extended int would set every
                // upper bit after the OR. The high half is widened to long before the shift by 32,
                // since an int shift would wrap.
                return (
                    GetUInt32(bytes, endian, index + 0) <<  0 |
                    (long) GetInt32(bytes, endian, index + 4) << 32);
            }

            // The same split applies in big endian: the signed high word comes first, and the
            // unsigned low word follows.
            return (
                (long) GetInt32(bytes, endian, index + 0) << 32 |
                GetUInt32(bytes, endian, index + 4) <<  0);
        }

        /// <summary>
        /// 64位无符号长整数
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <param name="endian">字节序列</param>
        public static ulong GetUInt64(this byte[] bytes, Endian endian)
        {
            return (ulong) GetInt64(bytes, endian);
        }

        /// <summary>
        /// 64位无符号长整数
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <param name="endian">字节序列</param>
        /// <param name="index">起始索引</param>
        public static ulong GetUInt64(this byte[] bytes, Endian endian, int index)
        {
            return (ulong) GetInt64(bytes, endian, index);
        }

        /// <summary>
        /// 转为字符串
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <param name="radix">基数</param>
        /// <param name="width">宽度</param>
        public static string ToString(this byte[] bytes, int radix, int width)
        {
            // An empty array gives an empty string. A null array throws here.
            if (bytes.Length == 0) return string.Empty;

            // This is only a capacity hint. A digit string longer than width is left as is, so the
            // output can be longer than Length*width.
            var buffer = new StringBuilder(bytes.Length * width);

            for (var i = 0; i < bytes.Length; ++i)
            {
                // Each byte is padded on its own, so every byte takes the same fixed width. For
                // example, radix 16 with width 2 turns {0x0A,0xFF} into "0aff" or "0AFF",
                // depending on ToString(radix).
                buffer.Append(bytes[i].ToString(radix).PadLeft(width, '0'));
            }

            return buffer.ToString();
        }

        /// <summary>
        /// 调整大小
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <param name="size">大小</param>
        public static byte[] Resize(this byte[] bytes, int size)
        {
            // Array.Resize copies into a new array unless the size is unchanged, and hands it back.
            Array.Resize(ref bytes, size);
            return bytes;
        }

        #endregion
    }
}
