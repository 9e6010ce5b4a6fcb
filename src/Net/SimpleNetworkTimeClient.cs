/*
 * Queries a time server once over UDP and decodes its 48-byte reply into the public properties.
 * Synchronize stamps the local send time into the request, sends it, and waits for the reply in
 * the same buffer. It then records the local receive time and parses header bits, 16.16
 * fixed-point intervals and timestamps, each of which is whole seconds since 1900 followed by a
 * 32-bit fraction. The four send and receive times are stored for the caller, but no offset or
 * delay is computed from them here.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace System.Net
{
    public class SimpleNetworkTimeClient
    {
        // NTP timestamps count seconds from 1900-01-01, this many seconds before
        // UnixTimestamp.Origin.
        private const long Era = 2208988800L;

        public SimpleNetworkTimeLeap Leap { get; private set; }
        public int Version { get; private set; }
        public SimpleNetworkTimeMode Mode { get; private set; }
        public SimpleNetworkTimeStratum Stratum { get; private set; }
        public uint Poll { get; private set; }
        public double Precision { get; private set; }
        public double Delay { get; private set; }
        public double Dispersion { get; private set; }
        public string ReferenceId { get; private set; }
        public DateTime ReferenceTime { get; private set; }
        public DateTime ServerSendTime { get; private set; }
        public DateTime ServerReceiveTime { get; private set; }
        public DateTime ClientReceiveTime { get; private set; }
        public DateTime ClientSendTime { get; private set; }

        public bool Synchronize(IPEndPoint endpoint, int timeout)
        {
            // Only byte 0 of the header is set. The rest stays zero apart from the transmit
            // timestamp written below.
            var bytes = new byte[48];
            bytes[0] = 0x1B;
            using (var stream = new MemoryStream(bytes))
            {
                ClientSendTime = DateTime.Now;
                var t = UnixTimestamp.FromDateTime(ClientSendTime).TotalSeconds + Era;
                // Offset 40 holds the transmit timestamp: first the integer seconds, then the
                // fraction scaled by 2^32, so a fraction of 0.25 s is written as 0x40000000.
                stream.Seek(40, SeekOrigin.Begin);
                stream.Write((uint)t, Endian.Big);
                stream.Write((uint)((t - (uint)t) * (1L << 32)), Endian.Big);
            }
            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.Connect(endpoint);
                socket.Send(bytes);
                // The reply overwrites the request in bytes. ReceiveTimeout is in milliseconds,
                // and when it elapses Receive throws SocketException instead of returning.
                socket.ReceiveTimeout = timeout;
                socket.Receive(bytes);
            }
            ClientReceiveTime = DateTime.Now;
            // On a mismatch the method returns false and the parsed properties keep their earlier
            // values, but ClientReceiveTime has already been updated.
            if ((SimpleNetworkTimeMode)(bytes[0] & 0x07) != SimpleNetworkTimeMode.Server) return false;

            using (var stream = new MemoryStream(bytes))
            {
                Leap = (SimpleNetworkTimeLeap)(bytes[0] >> 6);
                Version = (bytes[0] & 0x38) >> 3;
                Mode = (SimpleNetworkTimeMode)(bytes[0] & 0x07);
                switch (bytes[1])
                {
                    case 0:
                        Stratum = SimpleNetworkTimeStratum.Unspecified;
                        break;
                    case 1:
                        Stratum = SimpleNetworkTimeStratum.PrimaryReference;
                        break;
                    default:
                        if (bytes[1] >= 2 && bytes[1] <= 16)
                        {
                            Stratum = SimpleNetworkTimeStratum.SecondaryReference;
                        }
                        else
                        {
                            Stratum = SimpleNetworkTimeStratum.Reserved;
                        }
                        break;
                }
                // The byte is a power-of-two exponent, so 6 gives 64.
                Poll = (uint)Math.Pow(2, bytes[2]);
                // The byte is a signed exponent, so 0xEC gives 2^-20 s.
                Precision = Math.Pow(2, (sbyte)bytes[3]);
                stream.Seek(4, SeekOrigin.Begin);
                // Both values are 16.16 fixed point: 0x00018000 / 65536 = 1.5.
                Delay = stream.ReadUInt32(Endian.Big) / 65536.0;
                Dispersion = stream.ReadUInt32(Endian.Big) / 65536.0;
                // A Reserved stratum reads no identifier and leaves ReferenceId as it was. The
                // absolute seek below keeps the later reads aligned either way.
                switch (Stratum)
                {
                    case SimpleNetworkTimeStratum.Unspecified:
                    case SimpleNetworkTimeStratum.PrimaryReference:
                        ReferenceId = Text.Encoding.ASCII.GetString(stream.ReadBytes(4)).TrimEnd('\0');
                        break;
                    case SimpleNetworkTimeStratum.SecondaryReference:
                        ReferenceId = new IPAddress(stream.ReadBytes(4)).ToString();
                        break;
                }
                stream.Seek(16, SeekOrigin.Begin);
                ReferenceTime = UnixTimestamp.ToDateTime(TimeSpan.FromSeconds(stream.ReadUInt32(Endian.Big) - Era));
                // The fraction word times TicksPerSecond, shifted right by 32, gives ticks:
                // 0x80000000 yields 5,000,000 ticks, which is half a second.
                ReferenceTime = ReferenceTime.AddTicks(stream.ReadUInt32(Endian.Big) * TimeSpan.TicksPerSecond >> 32);
                // Skips the origin timestamp at offset 24, so the next reads take the receive
                // timestamp at 32 and the transmit timestamp at 40.
                stream.Seek(8, SeekOrigin.Current);
                ServerReceiveTime = UnixTimestamp.ToDateTime(TimeSpan.FromSeconds(stream.ReadUInt32(Endian.Big) - Era));
                ServerReceiveTime = ServerReceiveTime.AddTicks(stream.ReadUInt32(Endian.Big) * TimeSpan.TicksPerSecond >> 32);
                ServerSendTime = UnixTimestamp.ToDateTime(TimeSpan.FromSeconds(stream.ReadUInt32(Endian.Big) - Era));
                ServerSendTime = ServerSendTime.AddTicks(stream.ReadUInt32(Endian.Big) * TimeSpan.TicksPerSecond >> 32);
            }
            return true;
        }
    }
}
