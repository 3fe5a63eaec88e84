/*
 * Start calls TryStart up to three times. Each try picks a free port, launches node with it, then
 * waits for readiness and returns null if node exits first. A returned instance owns the node
 * process until it is disposed.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace TelnoVik.Talk.Tests.Shared;

/// <summary>
/// Runs one of the node stand-ins (node stubs/&lt;name&gt;/&lt;script&gt;) on a free loopback port, with PORT set and
/// "--port N" (or the given arguments) passed; waits until the TCP port answers (UDP: until the first line on stdout)
/// and kills the process on dispose. Linked into the test projects that need it.
/// </summary>
public sealed class NodeStandIn : IAsyncDisposable, IDisposable
{
    /// <summary>
    /// Killed together with its child processes on dispose.
    /// </summary>
    private readonly Process _process;

    private NodeStandIn(Process process, int port)
    {
        _process = process;
        Port = port;
    }

    /// <summary>
    /// Found once per test process; if no Program.slnx lies above the output folder, the type fails
    /// to initialise.
    /// </summary>
    public static string RepoRoot { get; } = FindRepoRoot();

    public int Port { get; }

    public static async Task<NodeStandIn> Start(string name, Dictionary<string, string>? environment = null, bool udp = false,
                                                string script = "server.js", Func<int, string[]>? arguments = null)
    {
        // A free port may be taken by another test process before node binds it; then node exits and another port is tried.
        for (var start = 1; ; start++)
        {
            var standIn = await TryStart(name, environment, udp, script, arguments);
            // The third try returning null ends the loop with an exception instead of trying
            // again.
            if (standIn != null || start == 3)
                return standIn ?? throw new InvalidOperationException($"stand-in {name} did not start");
        }
    }

    private static async Task<NodeStandIn?> TryStart(string name, Dictionary<string, string>? environment, bool udp, string script,
                                                     Func<int, string[]>? arguments)
    {
        // The probing socket is closed before node starts, so the port is only likely to be free.
        var port = udp ? FreeUdpPort() : FreeTcpPort();
        // Stdout is read only in UDP mode, where the first line is the readiness signal.
        var startInfo = new ProcessStartInfo("node") { WorkingDirectory = RepoRoot, RedirectStandardOutput = udp };
        startInfo.ArgumentList.Add(Path.Combine(RepoRoot, "stubs", name, script));
        // Custom arguments replace "--port N" entirely, but PORT is still set below.
        foreach (var argument in arguments?.Invoke(port) ?? ["--port", port.ToString()])
            startInfo.ArgumentList.Add(argument);
        startInfo.Environment["PORT"] = port.ToString();
        // Applied after PORT, so a caller's entry can override it.
        foreach (var (key, value) in environment ?? [])
            startInfo.Environment[key] = value;
        var firstLine = new TaskCompletionSource();
        var process = new Process { StartInfo = startInfo };
        // TrySetResult makes later lines harmless; any line counts, whatever its content.
        process.OutputDataReceived += (_, _) => firstLine.TrySetResult();
        process.Start();
        var standIn = new NodeStandIn(process, port);
        if (udp)
        {
            process.BeginOutputReadLine();
            // Waits up to 10 seconds; a timeout throws out of Start rather than leading to another
            // try.
            await firstLine.Task.WaitAsync(TimeSpan.FromSeconds(10));
            return standIn;
        }

        // Each refused connection waits 100 ms. Once attempt reaches 100, the filter no longer
        // catches and the SocketException propagates. The loop also stops as soon as node exits.
        for (var attempt = 0; !process.HasExited; attempt++)
        {
            try
            {
                using var client = new TcpClient();
                await client.ConnectAsync(IPAddress.Loopback, port);
                // The 200 ms pause and second check catch a node that accepted a connection but
                // then exited.
                await Task.Delay(200);
                if (!process.HasExited)
                    return standIn;
            }
            catch (SocketException) when (attempt < 100)
            {
                await Task.Delay(100);
            }
        }

        // Node exited, for example after losing the port, so the process is cleaned up and null
        // makes Start try a new port.
        await standIn.DisposeAsync();
        return null;
    }

    public async ValueTask DisposeAsync()
    {
        if (!_process.HasExited)
            _process.Kill(true);
        // Waiting for exit makes sure the process is gone before dispose returns.
        await _process.WaitForExitAsync();
    }

    public void Dispose()
    {
        if (!_process.HasExited)
            _process.Kill(true);
        _process.WaitForExit();
    }

    /// <summary>
    /// Binding port 0 lets the operating system choose; the listener is released on return.
    /// </summary>
    public static int FreeTcpPort()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    public static int FreeUdpPort()
    {
        using var client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        return ((IPEndPoint)client.Client.LocalEndPoint!).Port;
    }

    private static string FindRepoRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        // Walks up parent folders from the test binaries until it finds the solution file.
        while (!File.Exists(Path.Combine(dir.FullName, "Program.slnx")))
            dir = dir.Parent ?? throw new DirectoryNotFoundException("Program.slnx not found above the test folder");
        return dir.FullName;
    }
}
