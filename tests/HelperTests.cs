/*
 * Covers small helpers: Deflate and GZip round trips, BinaryFormatter to and from bytes,
 * dictionary and regex defaults, seeded random bytes and Unix timestamps. The shared text repeats
 * 97 short pieces many times, so strong compression is expected.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class HelperTests
{
    static readonly byte[] Text = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(0, 20000).Select(i => "line" + i % 97)));

    [Fact]
    public void DeflateRoundTrips()
    {
        var compressed = Deflate.Compress(Text);
        // Input this repetitive must shrink below a quarter of its size.
        Assert.True(compressed.Length < Text.Length / 4);
        Assert.Equal(Text, Deflate.Decompress(compressed));
        // A run of 0xFF bytes is not valid deflate data, so decompression must throw.
        Assert.ThrowsAny<Exception>(() => Deflate.Decompress(Enumerable.Repeat((byte) 0xFF, 64).ToArray()));
    }

    [Fact]
    public void GZipRoundTrips()
    {
        var compressed = GZip.Compress(Text);
        Assert.True(compressed.Length < Text.Length / 4);
        Assert.Equal(Text, GZip.Decompress(compressed));
        // Plain text has no GZip header, so decompressing it throws.
        Assert.ThrowsAny<Exception>(() => GZip.Decompress(Text));
    }

    [Fact]
    public void SerializesAnObjectGraph()
    {
        var formatter = new BinaryFormatter();
        var graph = new Dictionary<string, List<int>> { { "a", new List<int> { 1, 2 } } };
        var bytes = formatter.Serialize(graph);
        Assert.Equal(new[] { 1, 2 }, formatter.Deserialize<Dictionary<string, List<int>>>(bytes)["a"]);
        // Deserialize casts the graph to the requested type, so asking for a string throws
        // InvalidCastException.
        Assert.Throws<InvalidCastException>(() => formatter.Deserialize<string>(bytes));
    }

    [Fact]
    public void GetsValuesOrDefaults()
    {
        var dictionary = new Dictionary<string, int> { { "one", 1 } };
        Assert.Equal(1, dictionary.GetValueOrDefault("one"));
        // A missing key gives default(int), 0, unless a default is passed in.
        Assert.Equal(0, dictionary.GetValueOrDefault("two"));
        Assert.Equal(2, dictionary.GetValueOrDefault("two", 2));
        // ToHashSet drops the repeated 2.
        Assert.Equal(new HashSet<int> { 1, 2 }, new[] { 2, 1, 2 }.ToHashSet());
    }

    [Fact]
    public void MatchResultOrDefault()
    {
        var regex = new Regex(@"(\d+)-(\d+)");
        // A successful match expands the pattern: groups 12 and 34 fill "$2:$1" as "34:12". A
        // failed match gives null or the supplied default.
        Assert.Equal("34:12", regex.Match("x12-34").ResultOrDefault("$2:$1"));
        Assert.Null(regex.Match("none").ResultOrDefault("$2:$1"));
        Assert.Equal("-", regex.Match("none").ResultOrDefault("$2:$1", "-"));
    }

    [Fact]
    public void RandomBytesOfAGivenCount()
    {
        // The same seed must yield the same 16 bytes.
        Assert.Equal(new Random(7).NextBytes(16), new Random(7).NextBytes(16));
        Assert.Equal(33, new Random().NextBytes(33).Length);
    }

    [Fact]
    public void UnixTimestamps()
    {
        var instant = new DateTime(2001, 9, 9, 1, 46, 40, DateTimeKind.Utc);
        // This instant is exactly one billion seconds after the Unix epoch.
        Assert.Equal(1000000000, UnixTimestamp.FromDateTime(instant).TotalSeconds);
        Assert.Equal(instant, UnixTimestamp.ToDateTime(TimeSpan.FromSeconds(1000000000)));
        // Now must agree with the system UTC clock to within a few seconds.
        Assert.InRange((UnixTimestamp.ToDateTime(UnixTimestamp.Now()) - DateTime.UtcNow).TotalSeconds, -5, 1);
    }
}
