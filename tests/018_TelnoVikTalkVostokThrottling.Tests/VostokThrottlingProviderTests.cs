/*
 * Drives VostokThrottlingProvider with rate-limit and parallel-quota definitions built by
 * ThrottlingBuilder and checks the status of each throttling result. Counters are kept per key,
 * such as "domain-1", and the parallel test shows that a held slot is given back when its result
 * is disposed.
 */
using TelnoVik.Talk.Throttling;
using TelnoVik.Talk.Throttling.Configuration;
using TelnoVik.Talk.VostokThrottling;

namespace TelnoVik.Talk.VostokThrottling.Tests;

public class VostokThrottlingProviderTests
{
    /// <summary>
    /// xUnit creates a new test class instance for each test, so each test starts with its own
    /// provider and empty counters.
    /// </summary>
    private readonly VostokThrottlingProvider _provider = new(new ThrottlingConfiguration { AllowedSecondsInExhaustion = 60 });

    [Fact]
    public async Task Rate_limit_passes_the_allowed_amount_in_a_period_and_rejects_the_next()
    {
        var definition = ThrottlingBuilder.Create("domain-1").AddRateLimit(2, TimeSpan.FromMinutes(1));

        var statuses = new List<ThrottlingStatus>();
        // With a limit of 2 per minute, three calls in a row give Passed, Passed and
        // RejectedDueToQuota; disposing each result does not give the rate back.
        for (var i = 0; i < 3; i++)
        {
            using var result = await _provider.ThrottleAsync(definition);
            statuses.Add(result.Status);
        }

        Assert.Equal([ThrottlingStatus.Passed, ThrottlingStatus.Passed, ThrottlingStatus.RejectedDueToQuota], statuses);
        // A different key has its own counter, so it passes even though "domain-1" is exhausted.
        using var otherKey = await _provider.ThrottleAsync(ThrottlingBuilder.Create("domain-2").AddRateLimit(2, TimeSpan.FromMinutes(1)));
        Assert.Equal(ThrottlingStatus.Passed, otherKey.Status);
    }

    [Fact]
    public async Task Parallel_quota_rejects_while_the_key_is_full_and_passes_once_a_request_ends()
    {
        var definition = ThrottlingBuilder.Create("domain-1").AddParallelQuota(1);

        // first, second and rejected are all still undisposed when the third call is made.
        var first = await _provider.ThrottleAsync(definition);
        var second = await _provider.ThrottleAsync(definition);
        var rejected = await _provider.ThrottleAsync(definition);
        // Disposing a result frees its parallel slot, so the next call on the same key passes
        // again.
        first.Dispose();
        var afterRelease = await _provider.ThrottleAsync(definition);

        Assert.Equal(ThrottlingStatus.Passed, second.Status);
        Assert.Equal(ThrottlingStatus.RejectedDueToQuota, rejected.Status);
        Assert.Equal(ThrottlingStatus.Passed, afterRelease.Status);
    }
}
