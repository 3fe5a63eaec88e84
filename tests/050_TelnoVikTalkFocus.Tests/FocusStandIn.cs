/*
 * Runs a node script for the Focus tests on a free port and passes ApiKey to it as FOCUS_API_KEY;
 * Port is valid only after InitializeAsync has run.
 */
using TelnoVik.Talk.Tests.Shared;

namespace TelnoVik.Talk.Focus.Tests;

/// <summary>
/// Starts stubs/focus-standin (node) on a free port.
/// </summary>
public sealed class FocusStandIn : IAsyncLifetime
{
    public const string ApiKey = "test-focus-key";

    private NodeStandIn _standIn = null!;

    public int Port => _standIn.Port;

    public async Task InitializeAsync() => _standIn = await NodeStandIn.Start("focus-standin", new() { ["FOCUS_API_KEY"] = ApiKey });

    public async Task DisposeAsync() => await _standIn.DisposeAsync();
}
