/*
 * Class fixture that starts the node broadcasting process once per test class with ApiKey under
 * BROADCASTING_API_KEY, exposes its port and disposes it.
 */
using TelnoVik.Talk.Tests.Shared;

namespace TelnoVik.Talk.BroadcastingService.Client.Tests;

/// <summary>
/// Starts stubs/broadcasting-standin (node) on a free port.
/// </summary>
public sealed class BroadcastingStandIn : IAsyncLifetime
{
    public const string ApiKey = "test-broadcasting-key";

    private NodeStandIn _standIn = null!;

    /// <summary>
    /// Port is valid only after InitializeAsync has assigned _standIn.
    /// </summary>
    public int Port => _standIn.Port;

    public async Task InitializeAsync() => _standIn = await NodeStandIn.Start("broadcasting-standin", new() { ["BROADCASTING_API_KEY"] = ApiKey });

    public async Task DisposeAsync() => await _standIn.DisposeAsync();
}
