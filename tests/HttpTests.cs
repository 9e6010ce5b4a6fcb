/*
 * Drives the HttpWebRequest helpers against local servers. An HttpListener on a free loopback port
 * checks the default headers, body writing and response reading. A raw TCP listener acting as a
 * proxy captures the request head to check the Proxy-Authorization header. Each server runs in a
 * task and handles a fixed number of requests.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

public class HttpTests
{
    static int FreePort()
    {
        // Port 0 lets the system choose an unused port; the listener stops at once so HttpListener
        // can bind that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint) listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public void SendsDefaultHeadersAndBodyAndReadsTheResponse()
    {
        var prefix = "http://127.0.0.1:" + FreePort() + "/";
        using (var listener = new HttpListener())
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            HttpListenerRequest seen = null;
            string body = null;
            Task.Run(() =>
            {
                // Serves exactly two requests, one for each WebRequest the test creates.
                for (var i = 0; i < 2; i++)
                {
                    var context = listener.GetContext();
                    // seen and body are set before the reply is written, so once the client has
                    // read the reply they describe that request.
                    seen = context.Request;
                    using (var reader = new StreamReader(seen.InputStream)) body = reader.ReadToEnd();
                    var reply = Encoding.UTF8.GetBytes("reply to " + body);
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }
            });

            var request = (HttpWebRequest) WebRequest.Create(prefix);
            request.Method = "POST";
            request.SetDefault();
            // The body is written before the response is read, and the server echoes it after
            // "reply to ".
            request.Write(Encoding.UTF8.GetBytes("the body"));
            Assert.Equal("reply to the body", request.ReadString());
            Assert.Equal("*/*", seen.Headers["Accept"]);
            Assert.Equal("utf-8", seen.Headers["Accept-Charset"]);
            Assert.Equal("gzip,deflate", seen.Headers["Accept-Encoding"]);
            Assert.Equal("zh-CN", seen.Headers["Accept-Language"]);
            Assert.Equal(HttpWebRequestExtension.DefaultUserAgent, seen.UserAgent);

            request = (HttpWebRequest) WebRequest.Create(prefix);
            // A fresh request with no Method or body is a GET, so the reply is "reply to "
            // followed by nothing.
            Assert.Equal(Encoding.UTF8.GetBytes("reply to "), request.ReadBytes());
        }
    }

    // A proxy on 127.0.0.1 that reads one request head, answers it, and returns the head.
    static string ThroughProxy(ICredentials credentials)
    {
        var proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        try
        {
            var serve = Task.Run(() =>
            {
                using (var client = proxy.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var head = new StringBuilder();
                    while (!head.ToString().EndsWith("\r\n\r\n")) head.Append((char) stream.ReadByte());
                    // Content-Length and Connection: close let the client finish after reading two
                    // bytes.
                    var reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                    stream.Write(reply, 0, reply.Length);
                    return head.ToString();
                }
            });
            var request = (HttpWebRequest) WebRequest.Create("http://proxied.test/");
            // With this proxy set, the request goes to the loopback listener instead of the named
            // host.
            request.Proxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint) proxy.LocalEndpoint).Port) { Credentials = credentials };
            // Builds the header from the proxy's credentials; with null credentials no header is
            // expected.
            request.SetProxyAuthorization("Basic");
            Assert.Equal("ok", request.ReadString());
            // Waits for the serving task and returns the head it captured.
            return serve.Result;
        }
        finally
        {
            proxy.Stop();
        }
    }

    [Fact]
    public void SetsProxyAuthorizationFromTheProxyCredentials()
    {
        // The expected value is the Basic encoding of these credentials.
        Assert.Contains("\r\nProxy-Authorization: Basic dXNlcjpwYXNz\r\n", ThroughProxy(new NetworkCredential("user", "pass")));
        Assert.DoesNotContain("Proxy-Authorization", ThroughProxy(null));
    }
}
