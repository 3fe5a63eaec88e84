// Stand-in for GuerrillaNtp's NtpClient: one SNTP (RFC 4330) query over UDP to the configured host.
using System.Buffers.Binary;
using System.Net.Sockets;

namespace GuerrillaNtp;

public class NtpClient
{
    private readonly string host;
    private readonly int port;

    public NtpClient(string host, int port = 123)
    {
        this.host = host;
        this.port = port;
    }

    public async Task<NtpClock> QueryAsync(CancellationToken token = default)
    {
        var request = new byte[48];
        request[0] = 0x23; // LI 0, version 4, mode 3 (client)
        var sent = DateTime.UtcNow;
        WriteTimestamp(request, 40, sent);

        using var udp = new UdpClient();
        try
        {
            udp.Connect(host, port);
            await udp.SendAsync(request, token);
            // The stub sets no receive timeout of its own, so a lost reply ends the wait only when
            // the token is cancelled, unlike GuerrillaNtp's client, which gives up after its
            // configured timeout.
            var reply = (await udp.ReceiveAsync(token)).Buffer;
            var received = DateTime.UtcNow;

            if (reply.Length < 48)
                throw new NtpException("NTP reply is shorter than 48 bytes");
            if ((reply[0] & 0x07) != 4)
                throw new NtpException("NTP reply is not in server mode");
            if (reply[1] == 0)
                throw new NtpException("NTP server sent a kiss-of-death reply");
            if (!reply.AsSpan(24, 8).SequenceEqual(request.AsSpan(40, 8)))
                throw new NtpException("NTP reply does not answer this request");

            var serverReceived = ReadTimestamp(reply, 32);
            var serverSent = ReadTimestamp(reply, 40);
            return new NtpClock(((serverReceived - sent) + (serverSent - received)) / 2);
        }
        catch (SocketException e)
        {
            throw new NtpException($"NTP query to {host}:{port} failed", e);
        }
    }

    private static readonly DateTime Epoch = new(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private static void WriteTimestamp(byte[] buffer, int offset, DateTime time)
    {
        var ticks = (ulong)(time - Epoch).Ticks;
        var seconds = ticks / TimeSpan.TicksPerSecond;
        var fraction = (ticks % TimeSpan.TicksPerSecond << 32) / TimeSpan.TicksPerSecond;
        BinaryPrimitives.WriteUInt64BigEndian(buffer.AsSpan(offset), seconds << 32 | fraction);
    }

    private static DateTime ReadTimestamp(byte[] buffer, int offset)
    {
        var value = BinaryPrimitives.ReadUInt64BigEndian(buffer.AsSpan(offset));
        var ticks = (value >> 32) * TimeSpan.TicksPerSecond + ((value & 0xFFFFFFFF) * TimeSpan.TicksPerSecond >> 32);
        return Epoch.AddTicks((long)ticks);
    }
}
