/*
 * Loads one RSA key pair from DER files through three import extensions and shows the parts belong
 * together: the moduli match, signatures verify and encryption round trips. Input without the
 * expected structure must raise NotSupportedException.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Xunit;

public class RsaTests
{
    // One 1024-bit key made with openssl, as PKCS#1 and PKCS#8 private keys and its X.509 public key.
    static byte[] Data(string name)
    {
        // The DER files are read from a Data folder next to the test assembly.
        return File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name));
    }

    /// <summary>
    /// from is one of the import extensions, passed as a method group and applied to a fresh
    /// provider.
    /// </summary>
    static RSACryptoServiceProvider Load(Action<RSA, byte[]> from, string name)
    {
        var rsa = new RSACryptoServiceProvider();
        from(rsa, Data(name));
        return rsa;
    }

    [Fact]
    public void LoadsKeysThatSignAndDecrypt()
    {
        var message = Encoding.ASCII.GetBytes("message");
        var publicKey = Load(RSAExtension.FromX509PublicKey, "public.der");
        // A 128-byte modulus is 1024 bits.
        Assert.Equal(128, publicKey.ExportParameters(false).Modulus.Length);
        foreach (var privateKey in new[] { Load(RSAExtension.FromPKCS1PrivateKey, "pkcs1.der"), Load(RSAExtension.FromPKCS8PrivateKey, "pkcs8.der") })
        {
            Assert.Equal(publicKey.ExportParameters(false).Modulus, privateKey.ExportParameters(false).Modulus);
            var signature = privateKey.SignData(message, "SHA256");
            Assert.True(publicKey.VerifyData(message, "SHA256", signature));
            // false selects PKCS#1 v1.5 padding rather than OAEP.
            Assert.Equal(message, privateKey.Decrypt(publicKey.Encrypt(message, false), false));
        }
    }

    [Fact]
    public void RefusesBytesThatAreNotAKey()
    {
        var rsa = new RSACryptoServiceProvider();
        var junk = Encoding.ASCII.GetBytes("not a key at all, just text");
        // Plain text must fail each of the three parsers.
        Assert.Throws<NotSupportedException>(() => rsa.FromPKCS1PrivateKey(junk));
        Assert.Throws<NotSupportedException>(() => rsa.FromPKCS8PrivateKey(junk));
        Assert.Throws<NotSupportedException>(() => rsa.FromX509PublicKey(junk));
        // A public key is not a private key: the version INTEGER is missing.
        Assert.Throws<NotSupportedException>(() => rsa.FromPKCS8PrivateKey(Data("public.der")));
    }
}
