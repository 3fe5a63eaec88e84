// Stand-in for TelnoVik.Graphite.Client: a StatsD client that sends plain StatsD datagrams over UDP.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace TelnoVik.Graphite.Client;

public enum GraphiteProtocol
{
    Tcp,
    Udp
}

public interface IGraphiteClientSettings
{
    bool Enabled { get; }
    string GlobalPathPrefix { get; }
    DnsEndPoint StatsDEndPoint { get; }
    DnsEndPoint GraphiteEndPoint { get; }
    GraphiteProtocol GraphiteProtocol { get; }
    string AnnotationsUrl { get; }
}

public interface IStatsDClient
{
    void Timing(string key, long value);
    void Increment(string key, int value = 1);
    void Decrement(string key, int value = 1);
}

public static class StatsDClientExtensions
{
    /// <summary>
    /// Each metric is sent once per scope, under "scope.key"; a null or empty scope sends the key as is.
    /// </summary>
    public static IStatsDClient WithScopes(this IStatsDClient client, params string?[] scopes) =>
        new ScopedStatsDClient(client, scopes);
}

internal sealed class ScopedStatsDClient(IStatsDClient inner, string?[] scopes) : IStatsDClient
{
    public void Timing(string key, long value)
    {
        foreach (var scope in scopes)
            inner.Timing(Join(scope, key), value);
    }

    public void Increment(string key, int value = 1)
    {
        foreach (var scope in scopes)
            inner.Increment(Join(scope, key), value);
    }

    public void Decrement(string key, int value = 1)
    {
        foreach (var scope in scopes)
            inner.Decrement(Join(scope, key), value);
    }

    private static string Join(string? scope, string key) => string.IsNullOrEmpty(scope) ? key : $"{scope}.{key}";
}

public sealed class PooledStatsDClient : IStatsDClient, IDisposable
{
    private readonly IGraphiteClientSettings _settings;
    private readonly UdpClient _udpClient = new();
    private IPEndPoint? _endPoint;

    public PooledStatsDClient(IGraphiteClientSettings settings)
    {
        _settings = settings;
    }

    public void Timing(string key, long value) => Send(key, $"{value}|ms");

    public void Increment(string key, int value = 1) => Send(key, $"{value}|c");

    public void Decrement(string key, int value = 1) => Send(key, $"{-Math.Abs(value)}|c");

    public void Dispose() => _udpClient.Dispose();

    private void Send(string key, string valueAndType)
    {
        if (!_settings.Enabled)
            return;

        var name = string.IsNullOrEmpty(_settings.GlobalPathPrefix) ? key : $"{_settings.GlobalPathPrefix}.{key}";
        var datagram = Encoding.UTF8.GetBytes($"{name}:{valueAndType}");
        try
        {
            _endPoint ??= new IPEndPoint(Dns.GetHostAddresses(_settings.StatsDEndPoint.Host, AddressFamily.InterNetwork)[0], _settings.StatsDEndPoint.Port);
            _udpClient.Send(datagram, datagram.Length, _endPoint);
        }
        catch (SocketException)
        {
            // StatsD is fire-and-forget: an unreachable relay loses the metric, not the request.
        }
    }
}
