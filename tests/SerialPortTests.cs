/*
 * Sends bytes and characters between two serial ports joined by a socat pseudo-terminal pair and
 * reads them back with the ReadBytes extension. Reads poll until the wanted count has arrived,
 * because data crosses the pair asynchronously.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using Xunit;

// Runs over a socat pty pair; the test host needs stubs/modemlines.so preloaded (see README).
public class SerialPortTests
{
    static byte[] ReadAll(SerialPort port, int count)
    {
        // Waits up to 100 × 20 ms, two seconds, for count bytes, then reads whatever is there.
        for (var i = 0; port.BytesToRead < count && i < 100; i++) Thread.Sleep(20);
        return port.ReadBytes(count);
    }

    [Fact]
    public void WritesAndReadsBytesOverAPtyPair()
    {
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        string a = Path.Combine(folder, "A"), b = Path.Combine(folder, "B");
        // socat links the two ptys at paths A and B inside a fresh temporary folder.
        var socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + a + " pty,raw,echo=0,link=" + b) { UseShellExecute = false });
        try
        {
            // The links appear asynchronously, so this waits up to 100 × 50 ms, five seconds.
            for (var i = 0; !(File.Exists(a) && File.Exists(b)) && i < 100; i++) Thread.Sleep(50);
            using (var left = new SerialPort(a) { ReadTimeout = 2000 })
            using (var right = new SerialPort(b) { ReadTimeout = 2000 })
            {
                left.Open();
                right.Open();
                // Nothing has been sent, so after the 2000 ms read timeout the read must return
                // empty rather than throw.
                Assert.Empty(right.ReadBytes(4));

                left.Write(new byte[] { 0, 1, 0xFE, 0xFF });
                Assert.Equal(new byte[] { 0, 1, 0xFE, 0xFF }, ReadAll(right, 4));

                left.Write("hello".ToCharArray());
                Assert.Equal(Encoding.ASCII.GetBytes("hel"), ReadAll(right, 3));
                // Reading three bytes and then two shows that the rest stays buffered between
                // reads.
                Assert.Equal(Encoding.ASCII.GetBytes("lo"), ReadAll(right, 2));
            }
        }
        finally
        {
            // socat is killed and waited for before the folder holding the links is removed.
            socat.Kill();
            socat.WaitForExit();
            Directory.Delete(folder, true);
        }
    }
}
