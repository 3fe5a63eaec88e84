/*
 * Runs the websocket stack inside an in-memory TestServer. One static host is built the first time
 * the class is used. It is wired from TestModule through ModuleManager and has its own Mongo
 * database. Each test opens a socket and sends JSON requests shaped {a, reqId, data, session}. It
 * reads exactly one reply and checks errorCode or data. It then inspects the server-side session
 * through WsDataStorage. Tests share the host and database, so each one makes its own domain, user
 * or client name with random or distinct values.
 */
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using Backyard.Data;
using Backyard.Data.MongoDb;
using Backyard.Modules;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using MongoDB.Driver;
using Talk.Platform.Common.Data;
using TelnoVik.Talk.DistributedCache;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.EventBus.Client.Extensions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.UserDomains;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Extensions;
using TelnoVik.Talk.Platform.Users;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Extensions;
using TelnoVik.Talk.Platform.Users.Services;
using TelnoVik.Talk.SignInTokens;
using TelnoVik.Talk.TelemetryMetrics;
using TelnoVik.Talk.Throttling;
using TelnoVik.Talk.Throttling.Extensions;
using TelnoVik.Talk.VostokThrottling;
using TelnoVik.Talk.WebSockets.Attributes;
using TelnoVik.Talk.WebSockets.Extensions;

namespace TelnoVik.Talk.WebSockets.Tests;

/// <summary>
/// Allows one request per session every 60 seconds. Handler_OverItsRateLimit_IsRefused depends on
/// this: the second echo in the same session must get TooManyRequests.
/// </summary>
[RateLimitBySession(AllowedRequestsAmount = 1, TimeIntervalInSeconds = 60)]
public class EchoHandler(IThrottlingProvider throttlingProvider, ILogger<WsRequestHandler> logger) : WsRequestHandler(throttlingProvider, logger)
{
    /// <summary>
    /// The reply's data is {echo: true}, which the rate-limit test reads.
    /// </summary>
    protected override Task<WsResponse> HandleInternal(WsRequest request) => Task.FromResult(request.CreateResponse(new { echo = true }));
}

[DependsOn(typeof(WsModule), typeof(UsersModule), typeof(UserDomainsModule), typeof(SignInTokensModule), typeof(TelemetryMetricsModule), typeof(VostokThrottlingModule))]
public class TestModule : IModule
{
    /// <summary>
    /// Configure&lt;TestModule&gt; takes the module only as a type argument, so configuration
    /// cannot be passed in directly. Build must assign this field before the host is built.
    /// </summary>
    public static IConfiguration Configuration = null!;

    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // Every settings registration reads the same in-memory configuration. EchoHandler is
        // registered under the action name "echo", which tests send as the "a" field.
        dependencies.AddSingleton(Configuration)
                    .AddMongoDbContext(Configuration["MongoDb:CommonConnectionString"]!)
                    .AddMemoryCache()
                    .AddSingleton<ITalkInMemoryCache, TalkInMemoryCache>()
                    .AddUsersSettings(Configuration)
                    .AddDomainCacheSettings(Configuration, 5d)
                    .AddWebSocketsSettings(Configuration)
                    .AddThrottlingSettings(Configuration)
                    .AddEventBusSettings(Configuration, "websockets-tests")
                    .RegisterWsHandlers<EchoHandler>("echo");
    }
}

public class WsConnectionHandlerTests
{
    private const string ApiKey = "test-api-key";
    /// <summary>
    /// Static, so one host and one database serve every test in the class.
    /// </summary>
    private static readonly IHost Host = Build();
    private static IServiceProvider Services => Host.Services;

    private static IHost Build()
    {
        // IdGenerator adds 8 characters to the database name, so each test run starts with empty
        // collections.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "websockets_tests_" + IdGenerator.Generate(8)
        };
        // ApiKey must match the constant that the application-connect tests send.
        // MaxMessageSizeInBytes of 8192 is below the 20000-byte message in
        // Message_OverTheSizeLimit_ClosesTheSocket.
        TestModule.Configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["MongoDb:CommonConnectionString"] = url.ToString(),
            ["SignInTokens:Secret"] = "test-secret",
            ["WebSockets:ApiKey"] = ApiKey,
            ["WebSockets:MaxMessageSizeInBytes"] = "8192",
            ["Throttling:AllowedSecondsInExhaustion"] = "60",
            ["EventBus:ServiceUrl"] = "http://127.0.0.1:9/",
            ["EventBus:WebSocketUrl"] = "ws://127.0.0.1:9/",
        }).Build();
        // UseWebSockets has to come before MapWebSocketManager, or requests to /ws are not
        // accepted as websocket upgrades.
        var host = new HostBuilder()
                   .ConfigureWebHost(web => web.UseTestServer()
                                               .ConfigureServices(services => new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<TestModule>())
                                               .Configure(app => app.UseWebSockets().MapWebSocketManager("/ws")))
                   .Build();
        host.Start();
        return host;
    }

    /// <summary>
    /// The client comes from the TestServer, so the connection stays in memory and opens no real
    /// port.
    /// </summary>
    private static async Task<WebSocket> Open() =>
        await Host.GetTestServer().CreateWebSocketClient().ConnectAsync(new Uri("ws://localhost/ws"), CancellationToken.None);

    /// <summary>
    /// Sends a single text frame and reads a single reply frame of at most 16384 bytes. The
    /// 10-second cancellation makes a missing reply fail the test rather than hang it. Without a
    /// session argument, session is serialized as null.
    /// </summary>
    private static async Task<JsonElement> Send(WebSocket socket, string action, object data, string? session = null)
    {
        var request = JsonSerializer.SerializeToUtf8Bytes(new { a = action, reqId = IdGenerator.Generate(6), data, session });
        await socket.SendAsync(request, WebSocketMessageType.Text, true, CancellationToken.None);
        var buffer = new byte[16384];
        var result = await socket.ReceiveAsync(buffer, new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token);
        return JsonDocument.Parse(Encoding.UTF8.GetString(buffer, 0, result.Count)).RootElement;
    }

    /// <summary>
    /// A non-numeric errorCode, such as JSON null, gives null, which means success. GetProperty
    /// throws when the property is missing, so every reply must carry errorCode.
    /// </summary>
    private static int? ErrorCode(JsonElement response) =>
        response.GetProperty("errorCode").ValueKind == JsonValueKind.Number ? response.GetProperty("errorCode").GetInt32() : null;

    /// <summary>
    /// Asserts the Connect action succeeded and returns the socket together with data.sessionId.
    /// Later requests on that socket need the session id.
    /// </summary>
    private static async Task<(WebSocket, string)> Connect(object data)
    {
        var socket = await Open();
        var response = await Send(socket, WsActions.Connect, data);
        Assert.Null(ErrorCode(response));
        return (socket, response.GetProperty("data").GetProperty("sessionId").GetString()!);
    }

    /// <summary>
    /// Reads the live session from the server's WsDataStorage and fails the test if the id is
    /// unknown.
    /// </summary>
    private static WsUserSession Session(string sessionId)
    {
        Assert.True(Services.GetRequiredService<WsDataStorage>().TryGetSession(sessionId, out var session));
        return session;
    }

    private static async Task<UserDomain> AddDomain()
    {
        // The address is a random lowercase label under talk.test. Tests pass it as domainOrigin.
        var domain = new UserDomain { Id = IdGenerator.Generate(8), Title = "Test", Addresses = [$"{IdGenerator.Generate(6).ToLowerInvariant()}.talk.test"] };
        await Services.GetRequiredService<IExtendedRepository<UserDomain>>().AddAsync(domain);
        return domain;
    }

    [Fact]
    public async Task Anonymous_Connects_AndAuthenticatesWithASignInToken()
    {
        var domain = await AddDomain();
        var user = User.Create(domain, IdGenerator.Generate(8), "ivanov", "Иван", "Иванов", null, null, "ivanov@talk.test", null, null);
        await Services.GetRequiredService<IUsersService>().CreateUser(user);
        var token = await Services.GetRequiredService<ISignInTokenService>().Issue(new SignInToken { DomainId = domain.Id, CreatedBy = UserRef.Create(user.Id) });
        // Connects anonymously in the domain, then authenticates on the same session with a token
        // issued for the registered user. The session is expected to switch to that user.
        var (socket, sessionId) = await Connect(new { domainOrigin = domain.Addresses[0], anonymousName = "Гость" });
        Assert.True(Session(sessionId).IsAnonymous);

        var response = await Send(socket, WsActions.Authenticate, new { domainOrigin = domain.Addresses[0], signInToken = token }, sessionId);

        Assert.Null(ErrorCode(response));
        Assert.Equal(user.Id, Session(sessionId).User.UserId);
        Assert.True(Session(sessionId).User.IsRegisteredUser);
    }

    [Fact]
    public async Task Reauthentication_OfTheSameUser_AppliesTheChangedProfile()
    {
        var domain = await AddDomain();
        var users = Services.GetRequiredService<IUsersService>();
        var user = User.Create(domain, IdGenerator.Generate(8), "petrov", "Пётр", "Петров", null, null, "petrov@talk.test", null, null);
        await users.CreateUser(user);
        var token = await Services.GetRequiredService<ISignInTokenService>().Issue(new SignInToken { DomainId = domain.Id, CreatedBy = UserRef.Create(user.Id) });
        // The token is already used to connect. After the profile changes, authenticating again
        // with the same token must replace the session's FirstName with "Павел".
        var (socket, sessionId) = await Connect(new { domainOrigin = domain.Addresses[0], signInToken = token });
        user.Firstname = "Павел";
        await users.UpdateUser(user);

        var response = await Send(socket, WsActions.Authenticate, new { domainOrigin = domain.Addresses[0], signInToken = token }, sessionId);

        Assert.Null(ErrorCode(response));
        Assert.Equal("Павел", Session(sessionId).User.FirstName);
    }

    [Fact]
    public async Task Application_ConnectsWithTheApiKey()
    {
        // With the API key, the session becomes an application, and its UserId is the
        // anonymousName that was sent.
        var (_, sessionId) = await Connect(new { apiKey = ApiKey, anonymousName = "client-1" });

        Assert.True(Session(sessionId).User.IsApplication);
        Assert.Equal("client-1", Session(sessionId).User.UserId);
    }

    /// <summary>
    /// Three refused cases: a forged token for a real domain, an origin that matches no domain, and
    /// a wrong API key. The third case ignores its domain argument.
    /// </summary>
    public static TheoryData<Func<UserDomain, object>> BadCredentials => new()
    {
        domain => new { domainOrigin = domain.Addresses[0], signInToken = "forged.1.token" },
        domain => new { domainOrigin = "unknown.talk.test" },
        _ => new { apiKey = "wrong", anonymousName = "client-1" },
    };

    [Theory]
    [MemberData(nameof(BadCredentials))]
    public async Task Connect_WithBadCredentials_IsRefused(Func<UserDomain, object> data)
    {
        var socket = await Open();

        // Each case gets a domain added at run time, since the row data only holds a function of
        // the domain.
        var response = await Send(socket, WsActions.Connect, data(await AddDomain()));

        Assert.Equal(WsRequestErrorCodes.AuthFailed, ErrorCode(response));
    }

    [Fact]
    public async Task Ping_IsAnsweredWithoutASession()
    {
        // Ping is sent on a new socket with no Connect and no session.
        var response = await Send(await Open(), WsActions.Ping, new { });

        Assert.True(response.GetProperty("data").GetProperty("pong").GetBoolean());
    }

    [Fact]
    public async Task AnonymousRename_IsStoredInItsSignInToken()
    {
        var domain = await AddDomain();
        var tokens = Services.GetRequiredService<ISignInTokenService>();
        // The token's AnonymousInfo starts with the name "Гость". After ChangeName, both the
        // session and the stored token must carry "Пётр".
        var token = await tokens.Issue(new SignInToken { DomainId = domain.Id, CreatedBy = UserRef.Create("anon"), AnonymousInfo = new AnonymousInfo { Name = "Гость", AnonymousId = "a1" } });
        var (socket, sessionId) = await Connect(new { domainOrigin = domain.Addresses[0], signInToken = token });

        var response = await Send(socket, WsActions.Room.ChangeName, new { newName = "Пётр" }, sessionId);

        Assert.Null(ErrorCode(response));
        Assert.Equal("Пётр", Session(sessionId).User.AnonymousName);
        Assert.Equal("Пётр", (await tokens.GetToken(domain.Id, token))!.AnonymousInfo!.Name);
    }

    /// <summary>
    /// An unknown device string such as "toaster" is expected to map to DeviceType.Unknown. The
    /// reply is not checked, only the session.
    /// </summary>
    [Theory]
    [InlineData("kiosk", DeviceType.Kiosk)]
    [InlineData("toaster", DeviceType.Unknown)]
    public async Task DeviceType_IsSetOnTheSession(string sent, DeviceType expected)
    {
        var (socket, sessionId) = await Connect(new { apiKey = ApiKey, anonymousName = "client-2" });

        await Send(socket, WsActions.Client.SetDeviceType, new { deviceType = sent }, sessionId);

        Assert.Equal(expected, Session(sessionId).DeviceType);
    }

    [Fact]
    public async Task Handler_OverItsRateLimit_IsRefused()
    {
        var (socket, sessionId) = await Connect(new { apiKey = ApiKey, anonymousName = "client-3" });

        // Both echoes fall in the same 60-second window of the same session.
        var first = await Send(socket, "echo", new { }, sessionId);
        var second = await Send(socket, "echo", new { }, sessionId);

        Assert.True(first.GetProperty("data").GetProperty("echo").GetBoolean());
        Assert.Equal(WsRequestErrorCodes.TooManyRequests, ErrorCode(second));
    }

    /// <summary>
    /// Row one sends echo with an unknown session and expects SessionNotFound. Row two sends an
    /// unregistered action with a real session, taken from session ?? sessionId, and expects
    /// HandlerNotFound.
    /// </summary>
    [Theory]
    [InlineData("echo", "no-such-session", WsRequestErrorCodes.SessionNotFound)]
    [InlineData("not_registered", null, WsRequestErrorCodes.HandlerNotFound)]
    public async Task Request_WithoutASessionOrAHandler_IsRefused(string action, string? session, int expected)
    {
        var (socket, sessionId) = await Connect(new { apiKey = ApiKey, anonymousName = "client-4" });

        var response = await Send(socket, action, new { }, session ?? sessionId);

        Assert.Equal(expected, ErrorCode(response));
    }

    [Fact]
    public async Task Message_OverTheSizeLimit_ClosesTheSocket()
    {
        var socket = await Open();

        // 20000 zero bytes in one text frame exceed the 8192-byte limit. The server is expected to
        // close with MessageTooBig instead of sending a JSON reply.
        await socket.SendAsync(new byte[20000], WebSocketMessageType.Text, true, CancellationToken.None);
        var result = await socket.ReceiveAsync(new byte[1024], new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token);

        Assert.Equal(WebSocketMessageType.Close, result.MessageType);
        Assert.Equal(WebSocketCloseStatus.MessageTooBig, result.CloseStatus);
    }
}
