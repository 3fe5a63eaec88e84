/*
 * Checks that the web proxy service returns no proxy for a host stored as a bypass host and a
 * proxy built from the WebProxy configuration for any other host. The test wires real modules over
 * a fresh MongoDB database, stores one bypass host through the repository, and then asks the
 * service about two hosts.
 */
using Backyard.Data;
using Backyard.Data.MongoDb;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using TelnoVik.Talk.DistributedCache;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.WebProxy.Entities;
using TelnoVik.Talk.WebProxy.Extensions;
using TelnoVik.Talk.WebProxy.Services;

namespace TelnoVik.Talk.WebProxy.Tests;

public class WebProxyServiceTests
{
    [Fact]
    public async Task Get_SkipsProxyForBypassedHost_AndProxiesOthers()
    {
        // MONGO_URL overrides the local default, and the random 8-character suffix gives each run
        // its own database, so bypass hosts from earlier runs cannot leak in.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "web_proxy_tests_" + IdGenerator.Generate(8)
        };
        var configuration = new ConfigurationBuilder()
                            .AddInMemoryCollection(new Dictionary<string, string?>
                            {
                                ["MongoDb:CommonConnectionString"] = url.ToString(),
                                ["WebProxy:IsEnabled"] = "true",
                                ["WebProxy:ProxyUrl"] = "http://127.0.0.1:3128",
                                ["WebProxy:Login"] = "proxy",
                            })
                            .Build();
        var services = new ServiceCollection().AddLogging().AddMemoryCache();
        services.AddSingleton<ITalkInMemoryCache, TalkInMemoryCache>();
        // Registration order matters: the MongoDB module goes first, then the context and proxy
        // settings bound from configuration, and only then the module that registers
        // IWebProxyService on top of them.
        new MongoDbModule().ConfigureDependencies(services);
        services.AddMongoDbContext(configuration).AddWebProxySettings(configuration);
        new WebProxyModule().ConfigureDependencies(services);
        var provider = services.BuildServiceProvider();
        // The bypass host has to be stored before Get is called, because both lookups below go
        // through the service built from this provider.
        await provider.GetRequiredService<IRepository<WebProxyBypassHost>>().AddAsync(new WebProxyBypassHost { Host = "intranet.local" });
        var proxies = provider.GetRequiredService<IWebProxyService>();

        Assert.Null(await proxies.Get("intranet.local"));
        var proxy = await proxies.Get("example.com");
        // For a non-bypassed host, the proxy address equals WebProxy:ProxyUrl and its credentials
        // are a NetworkCredential whose user name is WebProxy:Login.
        Assert.Equal(new Uri("http://127.0.0.1:3128"), proxy!.Address);
        Assert.Equal("proxy", ((System.Net.NetworkCredential)proxy.Credentials!).UserName);
    }
}
