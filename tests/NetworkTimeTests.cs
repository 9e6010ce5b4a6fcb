/*
 * Checks the simple NTP client against a loopback UDP responder that sends one prepared 48-byte
 * reply. The tests inspect the request the client sends and how it decodes each reply field. A
 * reply whose mode is not server must be refused.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

public class NetworkTimeTests
{
    // 2020-01-01T00:00:00Z in NTP seconds, counted from 1900-01-01.
    const uint Instant = 3786825600;
    static readonly DateTime InstantUtc = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Byte 0 holds leap 0 and version 3 (0x18) plus the mode. A poll byte of 6 means 2^6 = 64
    /// seconds, and 0xEC is -20 as a signed byte, so precision is 2^-20.
    /// </summary>
    static byte[] Reply(byte mode, byte stratum, byte[] referenceId)
    {
        var reply = new byte[48];
        reply[0] = (byte) (0x18 | mode);
        reply[1] = stratum;
        reply[2] = 6;
        reply[3] = 0xEC;
        // Root delay 0x00018000 and root dispersion 0x00008000 are 16.16 fixed point, giving 1.5
        // and 0.5 seconds.
        new byte[] { 0, 1, 0x80, 0, 0, 0, 0x80, 0 }.CopyTo(reply, 4);
        referenceId.CopyTo(reply, 12);
        // Reference time is Instant; receive and transmit times are Instant + 1, and the transmit
        // fraction 0x80000000 adds half a second, giving 1.5.
        Instant.ToByteArray(Endian.Big).CopyTo(reply, 16);
        (Instant + 1).ToByteArray(Endian.Big).CopyTo(reply, 32);
        (Instant + 1).ToByteArray(Endian.Big).CopyTo(reply, 40);
        0x80000000u.ToByteArray(Endian.Big).CopyTo(reply, 44);
        return reply;
    }

    // A responder on 127.0.0.1 answers one request with the reply; the request comes back too.
    static bool Ask(SimpleNetworkTimeClient client, byte[] reply, out byte[] request)
    {
        // Port 0 binds the responder to a free loopback port.
        using (var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        {
            var answered = Task.Run(() =>
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                var received = server.Receive(ref from);
                server.Send(reply, reply.Length, from);
                return received;
            });
            var result = client.Synchronize((IPEndPoint) server.Client.LocalEndPoint, 5000);
            // Result waits for the responder and hands back the datagram it received, or rethrows
            // its failure.
            request = answered.Result;
            return result;
        }
    }

    [Fact]
    public void ReadsAServerReply()
    {
        var client = new SimpleNetworkTimeClient();
        byte[] request;
        Assert.True(Ask(client, Reply(4, 2, new byte[] { 192, 0, 2, 1 }), out request));

        Assert.Equal(48, request.Length);
        // 0x1B is leap 0, version 3 and mode 3, the client mode.
        Assert.Equal(0x1B, request[0]);
        // The transmit timestamp at offset 40 counts seconds from 1900; subtracting 2208988800
        // turns it into Unix seconds, which must be close to now.
        var sent = request.GetUInt32(Endian.Big, 40) - 2208988800L;
        Assert.InRange(sent - (long) UnixTimestamp.Now().TotalSeconds, -5, 1);

        Assert.Equal(SimpleNetworkTimeLeap.NoWarning, client.Leap);
        Assert.Equal(3, client.Version);
        Assert.Equal(SimpleNetworkTimeMode.Server, client.Mode);
        Assert.Equal(SimpleNetworkTimeStratum.SecondaryReference, client.Stratum);
        Assert.Equal(64u, client.Poll);
        Assert.Equal(Math.Pow(2, -20), client.Precision);
        Assert.Equal(1.5, client.Delay);
        Assert.Equal(0.5, client.Dispersion);
        // At stratum 2 the reference ID is shown as a dotted IPv4 address.
        Assert.Equal("192.0.2.1", client.ReferenceId);
        Assert.Equal(InstantUtc, client.ReferenceTime);
        Assert.Equal(InstantUtc.AddSeconds(1), client.ServerReceiveTime);
        Assert.Equal(InstantUtc.AddSeconds(1.5), client.ServerSendTime);
    }

    [Fact]
    public void PrimaryServersNameTheirReferenceInText()
    {
        var client = new SimpleNetworkTimeClient();
        byte[] request;
        Assert.True(Ask(client, Reply(4, 1, new byte[] { (byte) 'G', (byte) 'P', (byte) 'S', 0 }), out request));
        Assert.Equal(SimpleNetworkTimeStratum.PrimaryReference, client.Stratum);
        // At stratum 1 the four bytes are read as text, and the trailing zero byte is dropped.
        Assert.Equal("GPS", client.ReferenceId);
    }

    [Fact]
    public void RefusesAReplyThatIsNotFromAServer()
    {
        var client = new SimpleNetworkTimeClient();
        byte[] request;
        Assert.False(Ask(client, Reply(3, 2, new byte[4]), out request));
        // Mode 3 marks a client packet, so Synchronize returns false and ReferenceId stays unset.
        Assert.Null(client.ReferenceId);
    }
}
