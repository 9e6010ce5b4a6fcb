/*
 * Checks CRC-8, CRC-16 and CRC-32 catalog entries against their standard check values over
 * "123456789", computed bitwise and with a lookup table. It also checks the Luhn check digit.
 */
using System.Security.Verification;
using System.Text;
using Xunit;

public class VerificationTests
{
    static readonly byte[] Check = Encoding.ASCII.GetBytes("123456789");
    // The same nine digits inside other bytes, for the (bytes, index, count) overloads.
    static readonly byte[] Framed = Encoding.ASCII.GetBytes("xx123456789yy");

    // One reflected and one non-reflected algorithm of each width, bitwise and by table.
    [Theory]
    [InlineData(8, "CRC-8", 0xF4)]
    [InlineData(8, "CRC-8/MAXIM", 0xA1)]
    [InlineData(16, "XMODEM", 0x31C3)]
    [InlineData(16, "MODBUS", 0x4B37)]
    [InlineData(32, "CRC-32/BZIP2", 0xFC891918)]
    [InlineData(32, "CRC-32", 0xCBF43926)]
    public void CheckValues(int width, string name, long check)
    {
        // dynamic lets one test body make the same calls on whichever CRC type the width selects.
        dynamic crc = width == 8 ? (object) CRC8.Create(name) : width == 16 ? (object) CRC16.Create(name) : CRC32.Create(name);
        var table = crc.CreateTable();
        Assert.Equal(check, (long) crc.GetChecksum(Check));
        Assert.Equal(check, (long) crc.GetChecksum(Check, table));
        // Offset 2 and count 9 select the digits inside Framed, so the result must equal the plain
        // check value.
        Assert.Equal(check, (long) crc.GetChecksum(Framed, 2, 9));
        Assert.Equal(check, (long) crc.GetChecksum(Framed, 2, 9, table));
    }

    [Fact]
    public void UnknownCrcNamesGiveNull()
    {
        // Names are case sensitive: "crc-8" finds nothing even though "CRC-8" does, and null also
        // gives null.
        Assert.Null(CRC8.Create("crc-8"));
        Assert.Null(CRC16.Create("crc-16"));
        Assert.Null(CRC32.Create(null));
    }

    [Fact]
    public void LuhnCheckDigit()
    {
        var luhn = new Luhn();
        // 7992739871 takes check digit 3, and any non-digit gives -1.
        Assert.Equal(3, luhn.GetChecksum("7992739871"));
        Assert.Equal(-1, luhn.GetChecksum("79927a9871"));
    }
}
