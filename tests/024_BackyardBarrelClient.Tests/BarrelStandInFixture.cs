using TelnoVik.Talk.Tests.Shared;

namespace Backyard.Barrel.Client.Tests;

/// <summary>
/// Starts the Barrel stand-in (node stubs/barrel-standin/server.js) on a free port, requiring the api key below.
/// </summary>
public sealed class BarrelStandInFixture : IAsyncLifetime
{
    public const string ApiKey = "key-1";
    private NodeStandIn standIn = null!;

    public string Url { get; private set; } = null!;

    public async Task InitializeAsync()
    {
        standIn = await NodeStandIn.Start("barrel-standin", new() { ["BARREL_API_KEY"] = ApiKey });
        Url = $"http://127.0.0.1:{standIn.Port}/";
    }

    public async Task DisposeAsync() => await standIn.DisposeAsync();
}
