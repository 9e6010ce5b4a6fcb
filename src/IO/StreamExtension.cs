namespace System.IO
{
    /// <summary>
    /// 流扩展
    /// </summary>
    public static class StreamExtension
    {
        #region 方法

        /// <summary>
        /// 写入字节。
        /// </summary>
        /// <param name="stream">流。</param>
        /// <param name="value">字节。</param>
        public static void Write(this Stream stream, byte value)
        {
            stream.WriteByte(value);
        }

        /// <summary>
        /// 写入字节数组。
        /// </summary>
        /// <param name="stream">流。</param>
        /// <param name="bytes">字节数组。</param>
        public static void Write(this Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// 按指定字节序列写入32位无符号整数。
        /// </summary>
        /// <param name="stream">流。</param>
        /// <param name="value">数值。</param>
        /// <param name="endian">字节序列。</param>
        public static void Write(this Stream stream, uint value, Endian endian)
        {
            stream.Write(value.ToByteArray(endian));
        }

        /// <summary>
        /// 按指定字节序列读取32位无符号整数。
        /// </summary>
        /// <param name="stream">流。</param>
        /// <param name="endian">字节序列。</param>
        public static uint ReadUInt32(this Stream stream, Endian endian)
        {
            return stream.ReadBytes(4).GetUInt32(endian);
        }

        /// <summary>
        /// 读取指定数量的字节。
        /// </summary>
        /// <param name="stream">流。</param>
        /// <param name="count">数量。</param>
        public static byte[] ReadBytes(this Stream stream, int count)
        {
            var buffer = new byte[count];
            var i = 0;

            // Read can return fewer bytes than asked for, so the loop keeps reading until count
            // bytes have arrived or the stream ends; at the end only the bytes read are returned.
            for (int r; i < count && (r = stream.Read(buffer, i, count - i)) > 0; i += r) ;

            return buffer.Resize(i);
        }

        #endregion
    }
}
