/*
 * Exercises the Redis counter in Strict mode. Increments and decrements return the running value,
 * and the expiry window is fixed by the first change to a key rather than pushed forward by later
 * ones.
 */
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.DistributedCache.Counter;

namespace TelnoVik.Talk.DistributedCache.Tests;

public class DistributedCounterTests
{
    [Fact]
    public async Task Counts_up_and_down_in_redis()
    {
        using var provider = TestServices.Create();
        var counter = provider.GetRequiredService<ITalkDistributedCounter>();

        Assert.Equal(1, await counter.Increment("tries", TimeSpan.FromMinutes(1), TalkDistributedCounterMode.Strict));
        Assert.Equal(2, await counter.Increment("tries", TimeSpan.FromMinutes(1), TalkDistributedCounterMode.Strict));
        Assert.Equal(1, await counter.Decrement("tries", TimeSpan.FromMinutes(1), TalkDistributedCounterMode.Strict));
    }

    [Fact]
    public async Task Window_starts_with_first_change_and_later_changes_do_not_extend_it()
    {
        using var provider = TestServices.Create();
        var counter = provider.GetRequiredService<ITalkDistributedCounter>();
        var window = TimeSpan.FromSeconds(3);

        await counter.Increment("window", window, TalkDistributedCounterMode.Strict);
        await Task.Delay(2000);
        Assert.Equal(2, await counter.Increment("window", window, TalkDistributedCounterMode.Strict));
        await Task.Delay(2000);

        // With a 3 s window, the first change is at about 0 s. The second, at about 2 s, is still
        // inside the window and gives 2. This third change, at about 4 s, finds the window that
        // began at 0 s expired and starts again at 1. Had the second change extended the window to
        // about 5 s, this call would give 3.
        Assert.Equal(1, await counter.Increment("window", window, TalkDistributedCounterMode.Strict));
    }
}
