using System.Security.Verification;
using System.Text;
using Xunit;

public class VerificationTests
{
    static readonly byte[] Check = Encoding.ASCII.GetBytes("123456789");
    // The same nine digits inside other bytes, for the (bytes, index, count) overloads.
    static readonly byte[] Framed = Encoding.ASCII.GetBytes("xx123456789yy");

    [Theory]
    [InlineData("CRC-8", 0xF4)]
    [InlineData("CRC-8/MAXIM", 0xA1)]
    public void Crc8(string name, int check)
    {
        var crc = CRC8.Create(name);
        var table = crc.CreateTable();
        Assert.Equal(check, crc.GetChecksum(Check));
        Assert.Equal(check, crc.GetChecksum(Check, table));
        Assert.Equal(check, crc.GetChecksum(Framed, 2, 9));
        Assert.Equal(check, crc.GetChecksum(Framed, 2, 9, table));
    }

    [Theory]
    [InlineData("XMODEM", 0x31C3)]
    [InlineData("MODBUS", 0x4B37)]
    public void Crc16(string name, int check)
    {
        var crc = CRC16.Create(name);
        var table = crc.CreateTable();
        Assert.Equal(check, crc.GetChecksum(Check));
        Assert.Equal(check, crc.GetChecksum(Check, table));
        Assert.Equal(check, crc.GetChecksum(Framed, 2, 9));
        Assert.Equal(check, crc.GetChecksum(Framed, 2, 9, table));
    }

    [Theory]
    [InlineData("CRC-32/BZIP2", 0xFC891918u)]
    [InlineData("CRC-32", 0xCBF43926u)]
    public void Crc32(string name, uint check)
    {
        var crc = CRC32.Create(name);
        var table = crc.CreateTable();
        Assert.Equal(check, crc.GetChecksum(Check));
        Assert.Equal(check, crc.GetChecksum(Check, table));
        Assert.Equal(check, crc.GetChecksum(Framed, 2, 9));
        Assert.Equal(check, crc.GetChecksum(Framed, 2, 9, table));
    }

    [Fact]
    public void UnknownCrcNamesGiveNull()
    {
        Assert.Null(CRC8.Create("crc-8"));
        Assert.Null(CRC16.Create("crc-16"));
        Assert.Null(CRC32.Create(null));
    }

    [Fact]
    public void LuhnCheckDigit()
    {
        var luhn = new Luhn();
        Assert.Equal(3, luhn.GetChecksum("7992739871"));
        Assert.Equal(-1, luhn.GetChecksum("79927a9871"));
    }
}
