/*
 * Checks the cache services against a live Redis. A value written through one service provider is
 * read and removed through a second provider that shares the key prefix. GetOrCreate keeps calling
 * its factory while it yields null and caches the first non-null result. The in-memory cache drops
 * entries by tag and keeps nothing for a zero lifetime. Each test builds its own providers through
 * TestServices.Create, so keys stay apart between tests.
 */
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.DistributedCache.Abstractions;

namespace TelnoVik.Talk.DistributedCache.Tests;

public class DistributedCacheTests
{
    public record Wallpaper(string Id, string[] Urls);

    [Fact]
    public async Task Value_set_on_one_node_is_read_and_removed_on_another()
    {
        using var first = TestServices.Create();
        // Each Create call draws a fresh random prefix, so the second provider must take the first
        // one's prefix to address the same keys.
        var prefix = first.GetRequiredService<Microsoft.Extensions.Options.IOptions<CacheSettings>>().Value.KeyPrefix;
        using var second = TestServices.Create(s => s.Configure<CacheSettings>(c => c.KeyPrefix = prefix));
        var writer = first.GetRequiredService<ITalkDistributedCache>();
        var reader = second.GetRequiredService<ITalkDistributedCache>();

        await writer.Set("wallpapers", new[] { new Wallpaper("w1", ["a", "b"]) }, TimeSpan.FromMinutes(1));
        var read = await reader.Get<Wallpaper[]>("wallpapers");
        // The value is removed through the second provider and then read through the first, which
        // shows the removal is visible on both sides.
        await reader.Remove("wallpapers");

        Assert.Equal(["a", "b"], read!.Single().Urls);
        Assert.Null(await writer.Get<Wallpaper[]>("wallpapers"));
    }

    [Fact]
    public async Task GetOrCreate_runs_the_factory_until_it_gives_a_value()
    {
        using var provider = TestServices.Create();
        var cache = provider.GetRequiredService<ITalkDistributedCache>();
        var calls = 0;
        // The first call gives null and every later call gives [calls], so the second call gives
        // [2].
        ValueTask<int[]?> Factory(CancellationToken _) => new(++calls == 1 ? null : [calls]);

        var missing = await cache.GetOrCreate("calendar", Factory, TimeSpan.FromMinutes(1));
        var created = await cache.GetOrCreate("calendar", Factory, TimeSpan.FromMinutes(1));
        var cached = await cache.GetOrCreate("calendar", Factory, TimeSpan.FromMinutes(1));

        Assert.Null(missing);
        Assert.Equal([2], created);
        Assert.Equal([2], cached);
        // The third GetOrCreate is served from the cache, so the count stays at 2. The null from
        // the first call was not stored, which is why the second call ran the factory again.
        Assert.Equal(2, calls);
    }

    [Fact]
    public async Task In_memory_cache_drops_tagged_entries_and_stores_nothing_for_zero_ttl()
    {
        using var provider = TestServices.Create();
        var cache = provider.GetRequiredService<ITalkInMemoryCache>();

        await cache.Set("actor-1", "p1", TimeSpan.FromMinutes(1), ["actor"]);
        await cache.Set("role-1", "r1", TimeSpan.FromMinutes(1));
        await cache.Set("zero", "z", TimeSpan.Zero);
        await cache.RemoveByTag("actor");

        Assert.False((await cache.TryGet<string>("actor-1")).HasValue);
        Assert.Equal("r1", await cache.Get<string>("role-1"));
        Assert.False((await cache.TryGet<string>("zero")).HasValue);
    }
}
