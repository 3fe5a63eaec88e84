using Drive2.Client;
using Drive2.Client.Core;
using TelnoVik.Talk.Tests.Shared;
using Vostok.Logging.Abstractions;
using Xunit;

namespace Drive2.Client.Tests;

/// <summary>
/// Starts the Drive2 stand-in (node stubs/drive2-standin/server.js) on a free port and a client pointed at it.
/// </summary>
public sealed class Drive2StandInFixture : IAsyncLifetime
{
    private NodeStandIn standIn = null!;

    public IDrive2Client Client { get; private set; } = null!;
    public string BaseUrl { get; private set; } = null!;

    public async Task InitializeAsync()
    {
        standIn = await NodeStandIn.Start("drive2-standin");
        BaseUrl = $"http://127.0.0.1:{standIn.Port}/drive/";
        Client = Drive2Client.Get(new Uri(BaseUrl), new AuthProvider(() => "test-session"), new SilentLog());
    }

    public async Task DisposeAsync() => await standIn.DisposeAsync();
}
