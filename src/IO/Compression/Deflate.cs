/*
 * Compresses and decompresses whole byte arrays in raw Deflate format through in-memory streams.
 * Decompress reads through a buffer sized from the public static DefaultBufferSize on each call,
 * so changing that field affects later calls.
 */
using System.IO.Compression;

namespace System.IO.Compression
{
    /// <summary>
    /// Deflate 解压缩公共类。
    /// </summary>
    public class Deflate
    {
        #region 变量

        /// <summary>
        /// 默认缓冲区大小。
        /// </summary>
        public static int DefaultBufferSize = 64 * 1024;

        #endregion

        #region 方法

        /// <summary>
        /// 压缩。
        /// </summary>
        /// <param name="bytes">数据。</param>
        public static byte[] Compress(byte[] bytes)
        {
            using (var stream = new MemoryStream())
            {
                using (var deflate = new DeflateStream(stream, CompressionMode.Compress))
                {
                    deflate.Write(bytes, 0, bytes.Length);
                }

                // The DeflateStream is disposed first so its final block gets written; ToArray
                // still works although that dispose also closed the MemoryStream.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 解压缩。
        /// </summary>
        /// <param name="bytes">数据。</param>
        public static byte[] Decompress(byte[] bytes)
        {
            using (var stream = new MemoryStream())
            {
                var buffer = new byte[DefaultBufferSize];

                using (var deflate = new DeflateStream(new MemoryStream(bytes), CompressionMode.Decompress))
                {
                    int i;

                    // Chunks are copied across until Read returns 0, which marks the end of the
                    // decompressed data.
                    while ((i = deflate.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        stream.Write(buffer, 0, i);
                    }
                }

                return stream.ToArray();
            }
        }

        #endregion
    }
}
