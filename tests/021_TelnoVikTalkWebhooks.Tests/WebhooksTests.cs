/*
 * Tests webhook creation, activation, signed delivery, the daily creation limit and repeated
 * sending through WebhooksSenderBase, with MongoDB and Redis wired through the module system.
 * TestModule pulls in the webhooks and user-domain modules and adds settings from a static
 * Configuration that Build fills before configuring. Each test instance has its own Listener, a
 * local HttpListener on a free port that queues the X-Signature header and JSON body of each POST,
 * and its own domain id, so limits and counts are per test. Webhooks target the listener URL, and
 * Next reads what arrived in order: the activation request first, then events.
 */
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Channels;
using Backyard.Modules;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting.Internal;
using MongoDB.Driver;
using Talk.Platform.Common;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.DistributedCache.Extensions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.UserDomains;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Services;
using TelnoVik.Talk.WebProxy.Extensions;
using TelnoVik.Talk.Webhooks.Common.Events;
using TelnoVik.Talk.Webhooks.Extensions;
using TelnoVik.Talk.Webhooks.Models;
using TelnoVik.Talk.Webhooks.Services;

namespace TelnoVik.Talk.Webhooks.Tests;

/// <summary>
/// Configuring TestModule brings in the modules named here, and IWebhooksService and IWebhookClient
/// come from them.
/// </summary>
[DependsOn(typeof(WebhooksModule), typeof(UserDomainsModule))]
public class TestModule : IModule
{
    /// <summary>
    /// Must be set before Configure&lt;TestModule&gt; runs; Build assigns it first.
    /// </summary>
    public static IConfiguration Configuration = null!;

    /// <summary>
    /// Adds the MongoDB context, cache, web proxy and webhook integration settings, all bound from
    /// the static Configuration.
    /// </summary>
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddMongoDbContext(Configuration)
                    .AddCacheConfiguration(Configuration, new HostingEnvironment { ApplicationName = "tests" })
                    .AddWebProxySettings(Configuration)
                    .AddWebhookIntegrationSettings(Configuration);
    }
}

/// <summary>
/// Needs the mongo stand-in and redis on 127.0.0.1. Runs as Staging, where the creation limit holds.
/// </summary>
public sealed class WebhooksTests : IDisposable
{
    /// <summary>
    /// Built once and shared by all tests, so the environment variable and the configuration are
    /// set only once.
    /// </summary>
    private static readonly IServiceProvider Services = Build();
    private readonly Listener _listener = new();
    private readonly IWebhooksService _webhooks = Services.GetRequiredService<IWebhooksService>();
    private readonly string _domainId = Guid.NewGuid().ToString();

    private static IServiceProvider Build()
    {
        // Process-wide and set before the modules are configured, so the daily creation limit
        // applies.
        Environment.SetEnvironmentVariable("ASPNETCORE_ENVIRONMENT", "Staging");
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "webhooks_tests_" + Guid.NewGuid().ToString("N")[..8]
        };
        TestModule.Configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["MongoDb:CommonConnectionString"] = url.ToString(),
            ["Cache:KeyPrefix"] = $"test-{Guid.NewGuid():N}:",
            ["Webhook:EncryptionHeadersKey"] = Convert.ToBase64String(new byte[16]),
        }).Build();
        var services = new ServiceCollection().AddLogging();
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<TestModule>();
        return services.BuildServiceProvider();
    }

    /// <summary>
    /// Subscribes only to UserConnectedToRoom, posts to this test's listener, and carries an
    /// X-Signature header that the listener records on every request.
    /// </summary>
    private Webhook NewWebhook() =>
        Webhook.Create(_domainId, "events", [WebhookEventType.UserConnectedToRoom], _listener.Url,
                       new Dictionary<string, string> { ["X-Signature"] = "s3cret" }, Owner.Create("user-1", default));

    [Fact]
    public async Task Created_webhook_is_activated_and_posts_events_signed()
    {
        // Creation sends an activation request to the webhook URL, and its body carries the
        // activationKey that ActivateWebhook needs.
        var created = await _webhooks.CreateWebhook(NewWebhook());
        var activation = await _listener.Next();
        await _webhooks.ActivateWebhook(created.Id, _domainId, activation.Body.GetProperty("activationKey").GetString()!);
        var stored = await _webhooks.EnsureWebhook(_domainId, created.Id);

        await Services.GetRequiredService<IWebhookClient>().TrySendEvent(stored, new UserConnectedToRoomWebhookEvent { DomainId = _domainId, RoomName = "daily" });
        var delivered = await _listener.Next();

        // The header reaches the listener as given on both the activation request and the event,
        // while the stored value differs from it.
        Assert.Equal("s3cret", activation.Signature);
        Assert.NotEqual("s3cret", stored.CustomHeaders!["X-Signature"]);
        Assert.True(stored.Activated);
        Assert.Equal("s3cret", delivered.Signature);
        Assert.Equal("userConnectedToRoom", delivered.Body.GetProperty("eventType").GetString());
        Assert.Equal("daily", delivered.Body.GetProperty("roomName").GetString());
    }

    [Fact]
    public async Task Eleventh_webhook_of_a_day_is_refused()
    {
        // Every creation also sends an activation POST; the channel is unbounded, so these
        // requests simply wait unread.
        for (var i = 0; i < 10; i++)
            await _webhooks.CreateWebhook(NewWebhook());

        // The eleventh creation for the same domain is refused, and the count stays at 10, so the
        // refused webhook was not stored.
        await Assert.ThrowsAsync<TooManyRequestsException>(() => _webhooks.CreateWebhook(NewWebhook()));
        Assert.Equal(10, await _webhooks.GetWebhooksCount(_domainId));
    }

    [Fact]
    public async Task Activation_needs_the_sent_key_and_happens_once()
    {
        var created = await _webhooks.CreateWebhook(NewWebhook());
        var key = (await _listener.Next()).Body.GetProperty("activationKey").GetString()!;

        // A wrong key is refused, the sent key works once, and reusing it after activation is
        // refused.
        await Assert.ThrowsAsync<BadRequestException>(() => _webhooks.ActivateWebhook(created.Id, _domainId, "wrong"));
        await _webhooks.ActivateWebhook(created.Id, _domainId, key);
        await Assert.ThrowsAsync<BadRequestException>(() => _webhooks.ActivateWebhook(created.Id, _domainId, key));
    }

    [Fact]
    public async Task Second_event_within_the_webhooks_cache_ttl_is_sent_too()
    {
        // The sender's base is given IDomainsCache, so the domain is stored with the Webhooks
        // feature enabled before any event is sent.
        await Services.GetRequiredService<IExtendedRepository<UserDomain>>().AddAsync(new UserDomain { Id = _domainId, Title = "Test", Features = { Enabled = [FeatureType.Webhooks] } });
        var created = await _webhooks.CreateWebhook(NewWebhook());
        await _webhooks.ActivateWebhook(created.Id, _domainId, (await _listener.Next()).Body.GetProperty("activationKey").GetString()!);
        // ActivatorUtilities takes the caches and client from Services and the webhook from the
        // extra argument.
        var sender = ActivatorUtilities.CreateInstance<Sender>(Services, await _webhooks.EnsureWebhook(_domainId, created.Id));

        await sender.Send(new UserConnectedToRoomWebhookEvent { DomainId = _domainId, RoomName = "first" });
        await sender.Send(new UserConnectedToRoomWebhookEvent { DomainId = _domainId, RoomName = "second" });

        // Both events arrive, in sending order, even though the second is checked right after the
        // first.
        Assert.Equal("first", (await _listener.Next()).Body.GetProperty("roomName").GetString());
        Assert.Equal("second", (await _listener.Next()).Body.GetProperty("roomName").GetString());
    }

    public void Dispose() => _listener.Dispose();

    /// <summary>
    /// Exposes the protected NeedToSendEvent check and sends only when it agrees.
    /// </summary>
    private sealed class Sender(IDomainsCache domains, IWebhooksCache webhooks, IWebhookClient client, Webhook webhook) : WebhooksSenderBase(domains, webhooks)
    {
        public async Task Send(WebhookEventBase webhookEvent)
        {
            if (await NeedToSendEvent(webhookEvent))
                await client.TrySendEvent(webhook, webhookEvent);
        }
    }

    /// <summary>
    /// Signature is null when the request had no X-Signature header.
    /// </summary>
    private sealed record Received(string? Signature, JsonElement Body);

    /// <summary>
    /// A local webhook receiver: answers 200 to every POST and queues what came.
    /// </summary>
    private sealed class Listener : IDisposable
    {
        private readonly HttpListener _http = new();
        private readonly Channel<Received> _received = Channel.CreateUnbounded<Received>();

        public Listener()
        {
            // Binding port 0 lets the OS choose a free port; the probe is stopped so HttpListener
            // can take that port.
            using var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/hook/";
            probe.Stop();
            _http.Prefixes.Add(Url);
            _http.Start();
            // The serve loop runs in the background and its task is not awaited.
            _ = Task.Run(Serve);
        }

        public string Url { get; }

        /// <summary>
        /// Waits at most 10 seconds, after which WaitAsync throws TimeoutException.
        /// </summary>
        public Task<Received> Next() => _received.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(10));

        private async Task Serve()
        {
            while (_http.IsListening)
            {
                var context = await _http.GetContextAsync();
                var body = await JsonDocument.ParseAsync(context.Request.InputStream);
                // The request is queued before the 200 answer is sent, so by the time the sender's
                // call completes, its item can already be read.
                await _received.Writer.WriteAsync(new Received(context.Request.Headers["X-Signature"], body.RootElement));
                context.Response.StatusCode = 200;
                context.Response.Close();
            }
        }

        /// <summary>
        /// Closing stops the listener, which also ends the loop's IsListening condition.
        /// </summary>
        public void Dispose() => _http.Close();
    }
}
