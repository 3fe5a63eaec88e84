/*
 * Runs the requisites users client and the scenarios client against a fresh PortalStandIn per
 * test, since xUnit makes a new class instance for each test and disposes it. Each cluster client
 * is pinned to that one address by FixedClusterClientFactory, and the tests check the resulting
 * OperationStatus. A known user id maps to Success, an unknown id to ServiceError with code 404
 * and UserNotFound, and a server that was already stopped to ServiceUnavailable.
 */
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.Requisites;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Topology;
using Vostok.Clusterclient.Transport;
using Vostok.Logging.Abstractions;

namespace Portal.Tests;

/// <summary>
/// A requisites user lookup against the Portal stand-in, mapped to an OperationResult.
/// </summary>
public class RequisitesResultMappingTests : IDisposable
{
    private readonly PortalStandIn standIn = new();

    public void Dispose() => standIn.Dispose();

    [Fact]
    public async Task Found_user_maps_to_success_with_the_user()
    {
        var result = await UsersOf(standIn.Uri).GetAsync(Guid.Parse(PortalStandIn.KnownUserId));

        Assert.Equal(OperationStatus.Success, result.Status);
        Assert.Equal("Ivanova", result.Response.Requisites.GetValueOrNull("base/lastname"));
    }

    [Fact]
    public async Task Error_body_maps_to_service_error_with_its_status()
    {
        var result = await UsersOf(standIn.Uri).GetAsync(Guid.NewGuid());

        Assert.Equal(OperationStatus.ServiceError, result.Status);
        Assert.Equal(404, result.ServiceResponseCode);
        Assert.Equal(ErrorStatus.UserNotFound, result.ServiceErrorStatus);
    }

    [Fact]
    public async Task Append_to_a_missing_user_returns_the_lookup_error()
    {
        // The scenarios client is given a requisites client whose requests go to the same single
        // address; its third argument is null.
        var settings = new ClientSettings(new ApiKeyAuthenticationProvider("test-api-key"), new SilentLog(), TimeSpan.FromSeconds(5));
        var factory = new FixedClusterClientFactory(standIn.Uri);
        var scenarios = new ScenariosClient(settings, new RequisitesClient(settings, factory, factory), null);

        // The user is looked up first, so a random id gives that lookup's UserNotFound error
        // rather than an append result.
        var result = await scenarios.AppendToUserFieldAsync(new AppendToUserFieldRequest(Guid.NewGuid(), "base/certificates-login", "AB12"));

        Assert.Equal(OperationStatus.ServiceError, result.Status);
        Assert.Equal(ErrorStatus.UserNotFound, result.ServiceErrorStatus);
    }

    [Fact]
    public async Task Stopped_service_maps_to_service_unavailable()
    {
        // Started and then disposed, so nothing answers at its Uri and the request cannot get a
        // reply.
        var stopped = new PortalStandIn();
        stopped.Dispose();

        var result = await UsersOf(stopped.Uri).GetAsync(Guid.Parse(PortalStandIn.KnownUserId));

        Assert.Equal(OperationStatus.ServiceUnavailable, result.Status);
    }

    private static IUsersClient UsersOf(Uri replica)
    {
        var factory = new FixedClusterClientFactory(replica);
        var settings = new ClientSettings(new ApiKeyAuthenticationProvider("test-api-key"), new SilentLog(), TimeSpan.FromSeconds(5));
        return new RequisitesClient(settings, factory, factory).Users;
    }

    /// <summary>
    /// Ignores real topology: every cluster client it makes has only this one replica and the
    /// universal transport.
    /// </summary>
    private sealed class FixedClusterClientFactory(Uri replica) : IClusterClientFactory
    {
        public IClusterClient InitializeClusterClient(ILog log, ClusterClientSetup configOverride, TimeSpan? defaultTimeout = null) =>
            new ClusterClient(log, setup =>
            {
                setup.ClusterProvider = new FixedClusterProvider(replica);
                setup.SetupUniversalTransport();
                // Runs after the fixed settings, so the caller's override gets the final say over
                // them.
                configOverride?.Invoke(setup);
            });
    }
}
