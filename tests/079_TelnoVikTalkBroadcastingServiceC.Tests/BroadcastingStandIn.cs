using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace TelnoVik.Talk.BroadcastingService.Client.Tests;

/// <summary>
/// Starts stubs/broadcasting-standin (node) on a free port.
/// </summary>
public sealed class BroadcastingStandIn : IAsyncLifetime
{
    public const string ApiKey = "test-broadcasting-key";

    private Process _process = null!;

    public int Port { get; } = FreePort();

    public async Task InitializeAsync()
    {
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "Program.slnx")))
            root = root.Parent!;
        var startInfo = new ProcessStartInfo("node", Path.Combine(root.FullName, "stubs/broadcasting-standin/server.js"));
        startInfo.Environment["PORT"] = Port.ToString();
        startInfo.Environment["BROADCASTING_API_KEY"] = ApiKey;
        _process = Process.Start(startInfo)!;

        for (var attempt = 0; ; attempt++)
        {
            try
            {
                using var client = new TcpClient();
                await client.ConnectAsync(IPAddress.Loopback, Port);
                return;
            }
            catch (SocketException) when (attempt < 100)
            {
                await Task.Delay(100);
            }
        }
    }

    public async Task DisposeAsync()
    {
        _process.Kill(true);
        await _process.WaitForExitAsync();
    }

    private static int FreePort()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }
}
