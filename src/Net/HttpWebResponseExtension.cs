/*
 * Reads an HTTP response body in full, either as raw bytes copied in DefaultBufferSize chunks or
 * as text through a StreamReader; both dispose the response stream when done.
 */
using System.IO;
using System.Net;

namespace System.Net
{
    public static class HttpWebResponseExtension
    {
        #region 变量

        /// <summary>
        /// 默认缓冲区大小。
        /// </summary>
        public static int DefaultBufferSize = 64 * 1024;

        #endregion

        #region 方法

        /// <summary>
        /// 读取字节数据。
        /// </summary>
        /// <param name="response">响应。</param>
        public static byte[] ReadBytes(this HttpWebResponse response)
        {
            using (var stream = response.GetResponseStream())
            {
                // A missing stream yields null here, whereas ReadString throws in the same case.
                if (stream == null) return null;

                var buffer = new byte[DefaultBufferSize];

                using (var ms = new MemoryStream())
                {
                    int size;

                    while ((size = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        ms.Write(buffer, 0, size);
                    }

                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// 读取字符数据。
        /// </summary>
        /// <param name="response">响应。</param>
        public static string ReadString(this HttpWebResponse response)
        {
            using (var stream = response.GetResponseStream())
            {
                if (stream == null) throw new NullReferenceException();

                // StreamReader defaults to UTF-8 and changes only when the body starts with a byte
                // order mark; the response's declared charset is not used.
                using (var sr = new StreamReader(stream))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        #endregion
    }
}
