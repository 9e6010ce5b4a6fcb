/*
 * Checks the byte-order helpers that read and write 16-, 32- and 64-bit integers, radix formatting
 * of integers and byte arrays, and bit reversal. Signed values are expected as two's complement in
 * every direction.
 */
using System;
using Xunit;

public class ConversionTests
{
    [Fact]
    public void ReadsIntegersInBothByteOrders()
    {
        // The leading 0xAA makes the index visible: reads from index 1 skip it, while GetUInt16
        // without an index reads AA 12 little-endian as 0x12AA.
        var bytes = new byte[] { 0xAA, 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC, 0xDE, 0xF0 };
        Assert.Equal(0x1234, bytes.GetInt16(Endian.Big, 1));
        Assert.Equal(0x3412, bytes.GetInt16(Endian.Little, 1));
        Assert.Equal(0x12AA, bytes.GetUInt16(Endian.Little));
        Assert.Equal(0x12345678, bytes.GetInt32(Endian.Big, 1));
        Assert.Equal(0x78563412u, bytes.GetUInt32(Endian.Little, 1));
        Assert.Equal(0x123456789ABCDEF0L, bytes.GetInt64(Endian.Big, 1));
        Assert.Equal(0xF0DEBC9A78563412UL, bytes.GetUInt64(Endian.Little, 1));

        // FF FE read big-endian is 0xFFFE, -2 as a short; read little-endian it is 0xFEFF, -257.
        // Big-endian FF FE FF FF is 0xFFFEFFFF, -65537.
        var negative = new byte[] { 0xFF, 0xFE, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
        Assert.Equal(-2, negative.GetInt16(Endian.Big));
        Assert.Equal(-257, negative.GetInt16(Endian.Little));
        Assert.Equal(-65537, negative.GetInt32(Endian.Big));
        Assert.Equal(-257L, negative.GetInt64(Endian.Little));
        Assert.Equal(0xFFFEFFFFFFFFFFFFUL, negative.GetUInt64(Endian.Big));
    }

    [Fact]
    public void WritesIntegersInBothByteOrders()
    {
        Assert.Equal(new byte[] { 0x12, 0x34 }, ((ushort) 0x1234).ToByteArray(Endian.Big));
        Assert.Equal(new byte[] { 0xFE, 0xFF }, ((short) -2).ToByteArray(Endian.Little));
        Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, 0x12345678u.ToByteArray(Endian.Little));
        Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFE }, (-2).ToByteArray(Endian.Big));
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, 0x0102030405060708UL.ToByteArray(Endian.Big));
        Assert.Equal(new byte[] { 0xFE, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, (-2L).ToByteArray(Endian.Little));
    }

    [Fact]
    public void FormatsInAnyRadix()
    {
        Assert.Equal("FF", ((byte) 255).ToString(16));
        Assert.Equal("1010", ((ushort) 10).ToString(2));
        // Digits past 9 are upper-case letters: 1295 is 35 × 36 + 35, so base 36 gives "ZZ".
        Assert.Equal("ZZ", 1295u.ToString(36));
        Assert.Equal("0", 0UL.ToString(7));
        // Negative signed values print as the unsigned bit pattern of their own width, with no
        // minus sign.
        Assert.Equal("FFFFFFFF", (-1).ToString(16));
        Assert.Equal("1111111111111111", ((short) -1).ToString(2));
        // Each byte is left-padded with zeros to the given width and the pieces are joined.
        Assert.Equal("0AFF01", new byte[] { 0x0A, 0xFF, 0x01 }.ToString(16, 2));
        Assert.Equal("00000101", new byte[] { 5 }.ToString(2, 8));
        Assert.Equal(string.Empty, new byte[0].ToString(16, 2));
    }

    [Fact]
    public void RefusesUnsupportedRadix()
    {
        // Radixes 1 and 37 lie just outside the supported range of 2 to 36.
        Assert.Throws<ArgumentException>(() => 10UL.ToString(1));
        Assert.Throws<ArgumentException>(() => 10.ToString(37));
    }

    [Fact]
    public void ReversesBits()
    {
        // Bits are mirrored within the type's own width: 0x1021 becomes 0x8408, and a short 1
        // becomes its top bit 0x8000, read as -32768.
        Assert.Equal(0xF0, ((byte) 0x0F).Reverse());
        Assert.Equal(0x8408, ((ushort) 0x1021).Reverse());
        Assert.Equal(-32768, ((short) 1).Reverse());
        Assert.Equal(0x80000000u, 1u.Reverse());
        Assert.Equal(int.MinValue, 1.Reverse());
        Assert.Equal(0x8000000000000001UL, 0x8000000000000001UL.Reverse());
        // The top two bits of the long land in the bottom two, giving 3.
        Assert.Equal(0x0000000000000003L, unchecked((long) 0xC000000000000000UL).Reverse());
    }
}
