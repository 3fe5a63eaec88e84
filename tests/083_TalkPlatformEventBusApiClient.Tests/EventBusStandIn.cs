using TelnoVik.Talk.Tests.Shared;

namespace Talk.Platform.EventBus.Api.Client.Tests;

/// <summary>
/// Starts stubs/eventbus-standin (node; needs its node_modules from npm ci) on a free port.
/// </summary>
public sealed class EventBusStandIn : IAsyncLifetime
{
    public const string ApiKey = "test-eventbus-key";
    public const int AckTimeoutMs = 2000;

    private NodeStandIn _standIn = null!;

    public int Port => _standIn.Port;

    public async Task InitializeAsync() => _standIn = await NodeStandIn.Start("eventbus-standin", new() { ["EVENTBUS_API_KEY"] = ApiKey, ["ACK_TIMEOUT_MS"] = AckTimeoutMs.ToString() });

    public async Task DisposeAsync() => await _standIn.DisposeAsync();
}
