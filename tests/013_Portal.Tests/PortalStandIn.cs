using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace Portal.Tests;

/// <summary>
/// The Portal stand-in (node stubs/portal-standin/server.js) on a free port, stopped on Dispose.
/// </summary>
public sealed class PortalStandIn : IDisposable
{
    public const string KnownUserId = "6f1c2b7e-3a55-4c1e-9d1a-2f0d8e4b9a11";

    private readonly Process process;

    public PortalStandIn()
    {
        using (var listener = new TcpListener(IPAddress.Loopback, 0))
        {
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        }
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "Program.slnx")))
            root = root.Parent ?? throw new DirectoryNotFoundException("Program.slnx not found above the test folder");
        var startInfo = new ProcessStartInfo("node") { RedirectStandardOutput = true };
        startInfo.ArgumentList.Add(Path.Combine(root.FullName, "stubs/portal-standin/server.js"));
        startInfo.Environment["PORT"] = Port.ToString();
        process = Process.Start(startInfo)!;
        process.StandardOutput.ReadLine();
    }

    public int Port { get; }

    public Uri Uri => new($"http://127.0.0.1:{Port}/");

    public void Dispose()
    {
        if (process.HasExited)
            return;
        process.Kill(true);
        process.WaitForExit();
    }
}
