/*
 * Tests the limiter builders with MemoryLimiter, an in-memory ITryLimiter that counts tries per
 * key and records the arguments of its last RegisterTry. Each test registers implementations on
 * the builder returned by AddLimiterService, gets a limiter service from a builder interface and
 * checks which key and limit reached the store. The tests show that the key parts are sorted and
 * joined after the name, so ("b", "a") and ("a", "b") hit the same counter. Asking for a limiter
 * under a key that has no registration of the requested kind throws InvalidOperationException.
 */
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Limiter.Extensions;

namespace TelnoVik.Talk.Limiter.Tests;

public class LimiterTests
{
    /// <summary>
    /// Plain Dictionary with no locking, so it is only suited to the sequential calls these tests
    /// make.
    /// </summary>
    public class MemoryLimiter : ITryLimiter
    {
        public readonly Dictionary<string, int> Counts = new();
        public (int Limit, TimeSpan Window, string Key) Last;

        public ValueTask<int> RegisterTry(int limit, TimeSpan expirationTime, string key)
        {
            Last = (limit, expirationTime, key);
            // GetValueOrDefault yields 0 for an unseen key, so the first try stores and returns 1;
            // the assignment expression's value is the new count that the caller receives.
            return ValueTask.FromResult(Counts[key] = Counts.GetValueOrDefault(key) + 1);
        }

        public ValueTask RemoveTry(string key, TimeSpan expirationTime)
        {
            // The indexer throws KeyNotFoundException for a key that never had a try registered.
            Counts[key]--;
            return ValueTask.CompletedTask;
        }
    }

    private static IServiceProvider Build(Action<LimiterBuilder> add)
    {
        var services = new ServiceCollection();
        // add receives the builder from AddLimiterService and registers implementations on it
        // before the provider is built.
        add(services.AddLimiterService());
        return services.BuildServiceProvider();
    }

    [Fact]
    public async Task Rate_limiter_counts_tries_under_prefixed_sorted_key()
    {
        // Registers MemoryLimiter as the rate limiter with no name; it is later fetched under the
        // keyed name "default".
        var provider = Build(b => b.AddRateLimiter<MemoryLimiter>());

        var limiter = provider.GetRequiredService<IRateLimiterServiceBuilder>().GetLimiterService("login", 3, TimeSpan.FromMinutes(1));
        await limiter.AddTry("b", "a");
        // TryLimit is changed between the two calls, and Last shows that the second call passes
        // the new limit of 5 to the store.
        limiter.TryLimit = 5;

        // Trace: AddTry("b", "a") counts 1 under "login_a_b", then AddTry("a", "b") sorts to the
        // same key and counts 2.
        Assert.Equal(2, await limiter.AddTry("a", "b"));
        Assert.Equal((5, TimeSpan.FromMinutes(1), "login_a_b"), ((MemoryLimiter)provider.GetRequiredKeyedService<IRateLimiter>("default")).Last);
    }

    [Fact]
    public async Task Try_limiter_removal_hits_the_key_of_the_added_try()
    {
        var provider = Build(b => b.AddTryLimiter<MemoryLimiter>("mem"));

        var limiter = provider.GetRequiredService<ITryLimiterServiceBuilder>().GetLimiterService("code", 1, TimeSpan.FromSeconds(30), "mem");
        await limiter.AddTry("user", "ip");
        await limiter.RemoveTry("ip", "user");

        // Add with ("user", "ip") and removal with ("ip", "user") both resolve to "code_ip_user",
        // so the count goes from 1 back to 0.
        Assert.Equal(0, ((MemoryLimiter)provider.GetRequiredKeyedService<ITryLimiter>("mem")).Counts["code_ip_user"]);
    }

    [Fact]
    public void Unregistered_limiter_type_is_refused()
    {
        var provider = Build(b => b.AddRateLimiter<MemoryLimiter>().AddTryLimiter<MemoryLimiter>("mem"));

        // Without a name the try-limiter builder looks for "default", which is registered here
        // only as a rate limiter, so resolution fails.
        Assert.Throws<InvalidOperationException>(() => provider.GetRequiredService<ITryLimiterServiceBuilder>().GetLimiterService("x", 1, TimeSpan.FromSeconds(1)));
        // a try limiter is not a keyed rate limiter
        Assert.Throws<InvalidOperationException>(() => provider.GetRequiredService<IRateLimiterServiceBuilder>().GetLimiterService("x", 1, TimeSpan.FromSeconds(1), "mem"));
    }
}
