/*
 * The same whole-array compress and decompress pair as the Deflate class, but in GZip format, so
 * the output carries a GZip header and trailer around the compressed data.
 */
using System.IO;
using System.IO.Compression;

namespace System.IO.Compression
{
    /// <summary>
    /// GZip 解压缩公共类。
    /// </summary>
    public class GZip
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
                using (var gzip = new GZipStream(stream, CompressionMode.Compress))
                {
                    gzip.Write(bytes, 0, bytes.Length);
                }

                // The array is taken only after the GZipStream's using block ends, so the trailer
                // has been flushed; MemoryStream.ToArray is allowed on a closed stream.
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

                using (var gzip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
                {
                    int i;

                    // Decompressed output is gathered in pieces of at most DefaultBufferSize
                    // bytes; a Read result of 0 ends the loop.
                    while ((i = gzip.Read(buffer, 0, buffer.Length)) > 0)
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
