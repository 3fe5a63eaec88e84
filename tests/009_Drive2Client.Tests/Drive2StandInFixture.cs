using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Drive2.Client;
using Drive2.Client.Core;
using Vostok.Logging.Abstractions;
using Xunit;

namespace Drive2.Client.Tests;

/// <summary>
/// Starts the Drive2 stand-in (node stubs/drive2-standin/server.js) on a free port and a client pointed at it.
/// </summary>
public sealed class Drive2StandInFixture : IAsyncLifetime
{
    private Process process = null!;

    public IDrive2Client Client { get; private set; } = null!;
    public string BaseUrl { get; private set; } = null!;

    public async Task InitializeAsync()
    {
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "Program.slnx")))
            root = root.Parent ?? throw new DirectoryNotFoundException("Program.slnx not found above the test folder");

        int port;
        using (var listener = new TcpListener(IPAddress.Loopback, 0))
        {
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        var startInfo = new ProcessStartInfo("node") { WorkingDirectory = root.FullName };
        startInfo.ArgumentList.Add("stubs/drive2-standin/server.js");
        startInfo.ArgumentList.Add("--port");
        startInfo.ArgumentList.Add(port.ToString());
        process = Process.Start(startInfo)!;

        for (var attempt = 0; ; attempt++)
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

        BaseUrl = $"http://127.0.0.1:{port}/drive/";
        Client = Drive2Client.Get(new Uri(BaseUrl), new AuthProvider(() => "test-session"), new SilentLog());
    }

    public async Task DisposeAsync()
    {
        process.Kill(true);
        await process.WaitForExitAsync();
    }
}
