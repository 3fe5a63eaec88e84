/*
 * Runs the whiteboards web host in memory and seeds data for the tests that share it.
 * InitializeAsync starts four helper services through NodeStandIn, one over UDP, and fills
 * _settings with their ports, keys, a fresh database name and a fresh cache prefix. CreateHost
 * lays those settings over the host's configuration, so initialization must finish before the host
 * is first built. AddDomain, AddUser and AddBoard write through the host's own services. Disposal
 * stops the host before the helpers.
 */
using Backyard.Data;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using MongoDB.Driver;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.Billing.Common.Domain;
using TelnoVik.Talk.Platform.Billing.Tariffs.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Services;
using TelnoVik.Talk.Resources;
using TelnoVik.Talk.SignInTokens;
using TelnoVik.Talk.Tests.Shared;
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Helpers;
using TelnoVik.Talk.Whiteboards.Services;

namespace TelnoVik.Talk.Whiteboards.Host.Tests;

/// <summary>
/// The host as Program builds it, on a TestServer, with the node stand-ins on free ports and a database of its own
/// on the MongoDB stand-in; redis and RabbitMQ are expected on their usual local ports.
/// </summary>
public sealed class HostFixture : WebApplicationFactory<Program>, IAsyncLifetime
{
    /// <summary>
    /// Written into the host's soft per-board element limit setting. It is public so tests can
    /// compare against the same number.
    /// </summary>
    public const int ElementsLimit = 2;

    private readonly List<NodeStandIn> _standIns = [];
    /// <summary>
    /// Filled in InitializeAsync and read by CreateHost when the host is built.
    /// </summary>
    private readonly Dictionary<string, string?> _settings = [];

    public async Task InitializeAsync()
    {
        // Each helper is given the API key that the host is then configured with, so the host's
        // calls to it match.
        var eventBus = await NodeStandIn.Start("eventbus-standin", new() { ["EVENTBUS_API_KEY"] = "test-eventbus-key" });
        var userRoles = await NodeStandIn.Start("userroles-standin", new() { ["USERROLES_API_KEY"] = "test-userroles-key" });
        var normativ = await NodeStandIn.Start("normativ-standin", new() { ["NORMATIV_API_KEY"] = "test-normativ-key" });
        var ntp = await NodeStandIn.Start("ntp-standin", new(), udp: true);
        _standIns.AddRange([eventBus, userRoles, normativ, ntp]);
        var mongo = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "whiteboards_host_tests_" + IdGenerator.Generate(8),
        };
        _settings["MongoDb:CommonConnectionString"] = mongo.ToString();
        _settings["EventBus:ServiceUrl"] = $"http://127.0.0.1:{eventBus.Port}/";
        _settings["EventBus:WebSocketUrl"] = $"ws://127.0.0.1:{eventBus.Port}/v1/subscribe";
        _settings["EventBus:ApiKey"] = "test-eventbus-key";
        _settings["UserRolesWebService:Url"] = $"http://127.0.0.1:{userRoles.Port}/";
        _settings["UserRolesWebService:ApiKey"] = "test-userroles-key";
        _settings["Normativ:ApiUrl"] = $"http://127.0.0.1:{normativ.Port}/";
        _settings["PortalSettings:PortalApiKey"] = "test-normativ-key";
        _settings["Ntp:Port"] = ntp.Port.ToString();
        _settings["Whiteboards:Host:SoftElementsPerBoardLimit"] = ElementsLimit.ToString();
        _settings["Throttling:AllowedSecondsInExhaustion"] = "60";
        // A random cache key prefix keeps this run's cached entries apart from other runs on the
        // same cache.
        _settings["Cache:KeyPrefix"] = $"whiteboards-host-tests-{IdGenerator.Generate(8)}:";
    }

    protected override IHost CreateHost(IHostBuilder builder)
    {
        // WebApplicationFactory builds the host lazily, on first use of Services or a client,
        // which comes after xUnit has awaited InitializeAsync.
        builder.ConfigureAppConfiguration(configuration => configuration.AddInMemoryCollection(_settings));
        return base.CreateHost(builder);
    }

    public T Get<T>() where T : notnull => Services.GetRequiredService<T>();

    public async Task<UserDomain> AddDomain()
    {
        var domain = new UserDomain
        {
            Id = IdGenerator.Generate(8),
            Title = "Test",
            Addresses = [$"{IdGenerator.Generate(8).ToLowerInvariant()}.talk.test"],
            Tariffs = [new Tariff(TalkProduct.Talk, "Standard")],
        };
        await Get<IExtendedRepository<UserDomain>>().AddAsync(domain);
        return domain;
    }

    public async Task<(User User, string Token)> AddUser(UserDomain domain)
    {
        // Creates a user with random ids through the users service. It then issues a sign-in token
        // for the user's domain that WsClient.Connect can present.
        var user = User.Create(domain, IdGenerator.Generate(8), IdGenerator.Generate(8), "Иван", "Иванов", null, null, null, null, null);
        await Get<IUsersService>().CreateUser(user);
        var token = await Get<ISignInTokenService>().Issue(new SignInToken { DomainId = domain.Id, CreatedBy = UserRef.Create(user.Id) });
        return (user, token);
    }

    /// <summary>
    /// A stored board of the given users with a permanent edit link; returns the link key that clients open.
    /// </summary>
    public async Task<string> AddBoard(UserDomain domain, params User[] users)
    {
        // The first user becomes creator, modifier and link creator. At least one user must be
        // passed, or users[0] throws.
        var owner = new ResourceUserRef { Id = users[0].Id };
        var board = new Whiteboard
        {
            Key = WhiteboardsHelper.CreateKey(),
            Title = "Доска",
            DomainId = domain.Id,
            CreatedBy = owner,
            CreatedDate = DateTime.UtcNow,
            ModifiedBy = owner,
            ModifiedDate = DateTime.UtcNow,
            UserIds = users.Select(u => u.Id).ToArray(),
        };
        // The board is stored first because the edit link is created for its key.
        await Get<IWhiteboardsService>().Create(domain, board);
        var link = await Get<IWhiteboardLinksService>().Create(domain.Id, board.Key, WhiteboardLinkType.Edit, UserRef.Create(owner.Id));
        return link.Key;
    }

    /// <summary>
    /// Disposes the host first, then each helper in the order they were started.
    /// </summary>
    async Task IAsyncLifetime.DisposeAsync()
    {
        await DisposeAsync();
        foreach (var standIn in _standIns)
            await standIn.DisposeAsync();
    }
}

[CollectionDefinition(nameof(HostCollection))]
public class HostCollection : ICollectionFixture<HostFixture>;
