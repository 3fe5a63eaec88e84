using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace TelnoVik.Talk.Whiteboards.Host.Tests;

/// <summary>
/// Runs one of the node stand-ins in stubs/ on a free loopback port.
/// </summary>
public sealed class StandIn : IAsyncDisposable
{
    private readonly Process _process;

    private StandIn(Process process, int port)
    {
        _process = process;
        Port = port;
    }

    public int Port { get; }

    public static async Task<StandIn> Start(string script, Dictionary<string, string> environment, bool udp = false)
    {
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "Program.slnx")))
            root = root.Parent!;
        var port = udp ? FreeUdpPort() : FreeTcpPort();
        var startInfo = new ProcessStartInfo("node", $"{Path.Combine(root.FullName, "stubs", script, "server.js")} --port {port}");
        startInfo.Environment["PORT"] = port.ToString();
        foreach (var (name, value) in environment)
            startInfo.Environment[name] = value;
        var standIn = new StandIn(Process.Start(startInfo)!, port);
        for (var attempt = 0; !udp; attempt++)
        {
            try
            {
                using var client = new TcpClient();
                await client.ConnectAsync(IPAddress.Loopback, port);
                break;
            }
            catch (SocketException) when (attempt < 100)
            {
                await Task.Delay(100);
            }
        }

        return standIn;
    }

    public async ValueTask DisposeAsync()
    {
        _process.Kill(true);
        await _process.WaitForExitAsync();
    }

    private static int FreeTcpPort()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    private static int FreeUdpPort()
    {
        using var client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        return ((IPEndPoint)client.Client.LocalEndPoint!).Port;
    }
}
