/*
 * Signs in through the portal session provider that SpeechCoreClientModule registers, against the
 * node portal service started before each test. The correct password yields a GUID session that a
 * second call returns again, and a wrong one fails with a 401 message. SessionProvider builds a
 * fresh container per password, with AuthUrl pointing at the started service's port.
 */
using Backyard.Modules;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.KonturInfrastructure.Configuration;
using TelnoVik.Talk.KonturInfrastructure.Services;
using TelnoVik.Talk.Tests.Shared;
using Xunit;

namespace TelnoVik.Talk.SpeechCoreClient.Tests;

/// <summary>
/// The portal user session as SpeechCoreClientModule wires it, signed in at the Portal stand-in with the login in
/// stubs/portal-standin/data/logins.json.
/// </summary>
public class PortalSessionTests : IAsyncLifetime
{
    private NodeStandIn portal = null!;

    /// <summary>
    /// xUnit calls this before each test on a new instance, and DisposeAsync after it.
    /// </summary>
    public async Task InitializeAsync() => portal = await NodeStandIn.Start("portal-standin");

    public async Task DisposeAsync() => await portal.DisposeAsync();

    [Fact]
    public async Task Portal_user_signs_in_by_login_and_password()
    {
        var sessionProvider = SessionProvider("local-speechcore-password");

        var session = await sessionProvider.GetSession();

        Assert.True(Guid.TryParse(session, out _));
        // Asking the same provider again gives the same session value.
        Assert.Equal(session, await sessionProvider.GetSession());
    }

    [Fact]
    public async Task Wrong_password_is_refused()
    {
        // ThrowsAsync<Exception> matches only the exact Exception type, not a subclass.
        var e = await Assert.ThrowsAsync<Exception>(() => SessionProvider("wrong-password").GetSession());

        Assert.Equal("Не удалось получить сессию портала: 401", e.Message);
    }

    private IPortalSessionProvider SessionProvider(string password)
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["PortalService:AuthUrl"] = $"http://127.0.0.1:{portal.Port}/",
            ["PortalService:PortalApiKey"] = "test-api-key",
            ["PortalService:PortalUserLogin"] = "speechcore@example.test",
            ["PortalService:PortalUserPassword"] = password,
        }).Build();
        // PortalServiceConfiguration is bound from configuration before the module is configured,
        // so the factory sees the login and password above.
        var services = new ServiceCollection().AddOptions<PortalServiceConfiguration>(configuration, PortalServiceConfiguration.SectionName);
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<SpeechCoreClientModule>();
        // CreateForPortalUser gives a provider that signs in with the configured login and
        // password.
        return services.BuildServiceProvider().GetRequiredService<IPortalSessionProviderFactory>().CreateForPortalUser();
    }
}
