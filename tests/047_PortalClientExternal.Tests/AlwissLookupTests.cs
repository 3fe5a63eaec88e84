/*
 * Checks that ExternalPortalClient finds a service address through the gateway path it is given.
 * Under /alwiss, where a topology is served, a user lookup succeeds. Under /no-topology the client
 * reports ServiceUnavailable instead of throwing.
 */
using Portal.Client.External;
using Portal.Common;
using Portal.Tests;
using Vostok.Logging.Abstractions;

namespace Portal.Client.External.Tests;

/// <summary>
/// The external client finds each service's address in the gateway topology the stand-in serves.
/// </summary>
public class AlwissLookupTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new PortalStandIn for each test instance and disposes it after each test
    /// through Dispose.
    /// </summary>
    private readonly PortalStandIn standIn = new();

    public void Dispose() => standIn.Dispose();

    [Fact]
    public async Task Service_address_comes_from_the_gateway_topology()
    {
        var client = new ExternalPortalClient(new PortalCredentials("test-api-key"), new SilentLog(), $"http://127.0.0.1:{standIn.Port}/alwiss");

        var result = await client.Requisites.Users.GetAsync(Guid.Parse(PortalStandIn.KnownUserId));

        Assert.Equal(OperationStatus.Success, result.Status);
        Assert.Equal(Guid.Parse(PortalStandIn.KnownUserId), result.Response.Id);
    }

    [Fact]
    public async Task Gateway_without_a_topology_leaves_the_service_unavailable()
    {
        var client = new ExternalPortalClient(new PortalCredentials("test-api-key"), new SilentLog(), $"http://127.0.0.1:{standIn.Port}/no-topology");

        var result = await client.Requisites.Users.GetAsync(Guid.Parse(PortalStandIn.KnownUserId));

        Assert.Equal(OperationStatus.ServiceUnavailable, result.Status);
    }
}
