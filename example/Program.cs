using System;
using System.IO.Compression;
using System.Security.Verification;
using System.Text;

// Prints the CRC-32 of the text given on the command line, and its GZip round trip.
class Program
{
    static void Main(string[] args)
    {
        var bytes = Encoding.UTF8.GetBytes(string.Join(" ", args));
        Console.WriteLine("CRC-32: " + CRC32.Create("CRC-32").GetChecksum(bytes).ToString(16).PadLeft(8, '0'));
        var gzip = GZip.Compress(bytes);
        Console.WriteLine("GZip: " + bytes.Length + " -> " + gzip.Length + " bytes, back: " + Encoding.UTF8.GetString(GZip.Decompress(gzip)));
    }
}
