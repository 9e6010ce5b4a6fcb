/*
 * Extension methods that stamp a shared set of default headers onto an HttpWebRequest, add a proxy
 * authorization header built from the proxy's own credentials, write a request body and read the
 * response. The public static fields are read at call time, so changing one affects every later
 * SetDefault call in the process. Header setup must come before Write or any Read call, because
 * those start sending the request.
 */
using System;
using System.Net;
using System.Web;

namespace System.Net
{
    public static class HttpWebRequestExtension
    {
        #region Static Fields

        public static string DefaultAccept = "*/*";
        public static string DefaultAcceptEncoding = "gzip,deflate";
        public static string DefaultAcceptLanguage = "zh-CN";
        public static string DefaultAcceptCharset = "utf-8";
        public static string DefaultUserAgent = "Mozilla/5.0 (Windows NT 6.3; WOW64) Chrome/36.0.1985.143";

        #endregion

        #region Methods

        public static void SetDefaultAccept(this HttpWebRequest request)
        {
            // Accept and User-Agent are set through their properties because HttpWebRequest throws
            // when these restricted headers are set through Headers.
            request.Accept = DefaultAccept;
        }

        public static void SetDefaultAcceptCharset(this HttpWebRequest request)
        {
            request.Headers[HttpRequestHeader.AcceptCharset] = DefaultAcceptCharset;
        }

        public static void SetDefaultAcceptEncoding(this HttpWebRequest request)
        {
            // This only advertises compression. Whether the reply is decompressed depends on the
            // request's AutomaticDecompression setting, which this method does not change.
            request.Headers[HttpRequestHeader.AcceptEncoding] = DefaultAcceptEncoding;
        }

        public static void SetDefaultAcceptLanguage(this HttpWebRequest request)
        {
            request.Headers[HttpRequestHeader.AcceptLanguage] = DefaultAcceptLanguage;
        }

        public static void SetDefaultUserAgent(this HttpWebRequest request)
        {
            request.UserAgent = DefaultUserAgent;
        }

        public static void SetDefault(this HttpWebRequest request)
        {
            request.SetDefaultAccept();
            request.SetDefaultAcceptCharset();
            request.SetDefaultAcceptEncoding();
            request.SetDefaultAcceptLanguage();
            request.SetDefaultUserAgent();
        }

        /// <summary>
        /// Returns without changing anything when there is no proxy, no credentials, or no
        /// credential for this URI and scheme name. Otherwise the header value is the scheme, a
        /// space, then the Base64 of UTF-8 "user:password".
        /// </summary>
        public static void SetProxyAuthorization(this HttpWebRequest request, string type)
        {
            var proxy = request.Proxy;
            if (proxy == null) return;
            var credentials = proxy.Credentials;
            if (credentials == null) return;
            var credential = credentials.GetCredential(request.RequestUri, type);
            if (credential == null) return;
            request.Headers.Add(HttpRequestHeader.ProxyAuthorization, type + " " + Convert.ToBase64String(Text.Encoding.UTF8.GetBytes(credential.UserName + ":" + credential.Password)));
        }

        public static void Write(this HttpWebRequest request, byte[] bytes)
        {
            // Disposing the request stream ends the body, and this must happen before GetResponse.
            using (var stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        public static byte[] ReadBytes(this HttpWebRequest request)
        {
            // GetResponse throws WebException for error statuses, so nothing is read in that case.
            // The response is disposed after its body is read.
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                return response.ReadBytes();
            }
        }

        public static string ReadString(this HttpWebRequest request)
        {
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                return response.ReadString();
            }
        }

        #endregion
    }
}
