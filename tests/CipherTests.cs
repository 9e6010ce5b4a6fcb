/*
 * Checks the TEA-family ciphers with a 16-byte key and a 12-byte plaintext. TEA, XTEA and XXTEA
 * share one helper, which expects zero padding up to a multiple of 8 and empty results for empty
 * or misaligned input. TEA must also match a fixed reference vector. TTEA is checked separately
 * because it gives back every length exactly.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

public class CipherTests
{
    static readonly byte[] Key = Encoding.ASCII.GetBytes("0123456789abcdef");
    static readonly byte[] Plain = Encoding.ASCII.GetBytes("twelve bytes");

    // The block ciphers give back the plaintext followed by its zero padding.
    static void RoundTripPadded(TEA cipher)
    {
        // Twelve bytes are padded to the next multiple of 8, so 16 come out; only the first 12 are
        // compared, to show the text itself was changed.
        var encrypted = cipher.Encrypt(Plain);
        Assert.Equal(16, encrypted.Length);
        Assert.NotEqual(Plain, encrypted.Take(Plain.Length).ToArray());
        Assert.Equal(Plain.Concat(new byte[4]).ToArray(), cipher.Decrypt(encrypted));
        // 12 is not a multiple of 8, so decryption yields nothing rather than a partial block.
        Assert.Empty(cipher.Decrypt(new byte[12]));
        Assert.Empty(cipher.Encrypt(new byte[0]));
    }

    [Fact]
    public void TeaRoundTripsAndMatchesTheReferenceVector()
    {
        RoundTripPadded(new TEA(Key));
        // The reference vector needs 32 rounds and big-endian word order, set here explicitly.
        var tea = new TEA(new byte[16], 32) { Endian = Endian.Big };
        Assert.Equal(new byte[] { 0x41, 0xEA, 0x3A, 0x0A, 0x94, 0xBA, 0xA9, 0x40 }, tea.Encrypt(new byte[8]));
    }

    [Fact]
    public void XteaRoundTrips()
    {
        RoundTripPadded(new XTEA(Key));
    }

    [Fact]
    public void XxteaRoundTrips()
    {
        RoundTripPadded(new XXTEA(Key));
    }

    [Fact]
    public void TteaRoundTripsEveryLengthExactly()
    {
        var ttea = new TTEA(Key);
        foreach (var length in new[] { 0, 5, 6, 7, 8, 14, 30 })
        {
            var plain = Enumerable.Range(1, length).Select(i => (byte) i).ToArray();
            var encrypted = ttea.Encrypt(plain);
            // Lengths from 0 to 30, most not multiples of 8, must come back exactly, while the
            // ciphertext is always whole 8-byte blocks.
            Assert.Equal(0, encrypted.Length % 8);
            Assert.Equal(plain, ttea.Decrypt(encrypted));
        }
        var cipher = ttea.Encrypt(Plain);
        Assert.DoesNotContain(Encoding.ASCII.GetString(Plain), Encoding.ASCII.GetString(cipher));
        // Neither 8 zero bytes nor a misaligned 20 bytes decrypt to anything; both give an empty
        // result.
        Assert.Empty(ttea.Decrypt(new byte[8]));
        Assert.Empty(ttea.Decrypt(new byte[20]));
    }
}
