/*
 * Class fixture that starts the node user roles process once per test class with ApiKey under
 * USERROLES_API_KEY, exposes its port and disposes it afterwards.
 */
using TelnoVik.Talk.Tests.Shared;

namespace TelnoVik.Talk.UserRoles.WebService.Client.Tests;

/// <summary>
/// Starts stubs/userroles-standin (node) on a free port.
/// </summary>
public sealed class UserRolesStandIn : IAsyncLifetime
{
    public const string ApiKey = "test-userroles-key";

    private NodeStandIn _standIn = null!;

    /// <summary>
    /// Port is valid only after InitializeAsync has assigned _standIn.
    /// </summary>
    public int Port => _standIn.Port;

    public async Task InitializeAsync() => _standIn = await NodeStandIn.Start("userroles-standin", new() { ["USERROLES_API_KEY"] = ApiKey });

    public async Task DisposeAsync() => await _standIn.DisposeAsync();
}
