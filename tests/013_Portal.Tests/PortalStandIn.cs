using TelnoVik.Talk.Tests.Shared;

namespace Portal.Tests;

/// <summary>
/// The Portal stand-in (node stubs/portal-standin/server.js) on a free port, stopped on Dispose.
/// </summary>
public sealed class PortalStandIn : IDisposable
{
    public const string KnownUserId = "6f1c2b7e-3a55-4c1e-9d1a-2f0d8e4b9a11";

    private readonly NodeStandIn standIn = Task.Run(() => NodeStandIn.Start("portal-standin")).GetAwaiter().GetResult();

    public int Port => standIn.Port;

    public Uri Uri => new($"http://127.0.0.1:{Port}/");

    public void Dispose() => standIn.Dispose();
}
