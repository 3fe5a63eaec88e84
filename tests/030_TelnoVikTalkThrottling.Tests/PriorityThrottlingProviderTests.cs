/*
 * Tests the priority throttling providers by taking slots and watching which requests pass, wait
 * or are rejected. A result with status Passed holds a slot until it is disposed. A waiting
 * request is a task that is not yet complete and finishes once a slot frees. Waits are capped at
 * five seconds, so a stuck queue fails the test instead of hanging it.
 */
namespace TelnoVik.Talk.Throttling.Tests;

using ThrottlingStatus = Vostok.Throttling.ThrottlingStatus;

public class PriorityThrottlingProviderTests
{
    /// <summary>
    /// High is declared first and so has the lower underlying value, 0, against Low's 1; the tests
    /// show High taking Low's queue place.
    /// </summary>
    public enum Priority
    {
        High,
        Low
    }

    [Fact]
    public async Task Passes_under_capacity_queues_then_rejects_when_the_queue_is_full()
    {
        // With capacity 1 and queue 1, a passes, b waits in the single queue place, and c finds
        // both full and is rejected at once.
        var provider = new PriorityThrottlingProvider<Priority>(capacityLimit: 1, queueLimit: 1, queueByKeyLimit: 10);

        var first = await provider.ThrottleAsync(Priority.Low, "a", null);
        var queued = provider.ThrottleAsync(Priority.Low, "b", null);
        var rejected = await provider.ThrottleAsync(Priority.Low, "c", null);

        Assert.Equal(ThrottlingStatus.Passed, first.Status);
        Assert.False(queued.IsCompleted);
        Assert.Equal(ThrottlingStatus.RejectedDueToFullQueue, rejected.Status);

        // Releasing a's slot lets the queued b pass.
        first.Dispose();
        Assert.Equal(ThrottlingStatus.Passed, (await queued.WaitAsync(TimeSpan.FromSeconds(5))).Status);
    }

    [Fact]
    public async Task A_higher_priority_takes_the_queue_place_of_a_lower_one()
    {
        var provider = new PriorityThrottlingProvider<Priority>(capacityLimit: 1, queueLimit: 1, queueByKeyLimit: 10);
        var first = await provider.ThrottleAsync(Priority.Low, "a", null);
        var low = provider.ThrottleAsync(Priority.Low, "b", null);

        // The one queue place is held by the low-priority b, so the high-priority c takes it, and
        // b completes with a rejection instead of waiting.
        var high = provider.ThrottleAsync(Priority.High, "c", null);

        Assert.Equal(ThrottlingStatus.RejectedDueToFullQueue, (await low.WaitAsync(TimeSpan.FromSeconds(5))).Status);
        Assert.False(high.IsCompleted);
        first.Dispose();
        Assert.Equal(ThrottlingStatus.Passed, (await high.WaitAsync(TimeSpan.FromSeconds(5))).Status);
    }

    [Fact]
    public async Task Layered_provider_rejects_past_its_local_queue_and_frees_the_slot_on_dispose()
    {
        // The inner provider has room to spare, so the limits reached here come from the
        // per-priority quota: one request in flight and no queue.
        var inner = new PriorityThrottlingProvider<Priority>(capacityLimit: 10, queueLimit: 10, queueByKeyLimit: 10);
        var quota = new PriorityQuota { InFlightLimit = 1, QueueLimit = 0 };
        var provider = new LayeredPriorityThrottlingProvider<Priority>(inner, new Dictionary<Priority, PriorityQuota> { [Priority.High] = quota, [Priority.Low] = quota });

        var first = await provider.ThrottleAsync(Priority.High, "a", null);
        // This request has the same priority while first still holds the only slot, and with a
        // queue limit of 0 it is rejected rather than queued.
        var rejected = await provider.ThrottleAsync(Priority.High, "a", null);
        // Disposing first returns its quota slot, so the next request passes.
        first.Dispose();
        var after = await provider.ThrottleAsync(Priority.High, "a", null);

        Assert.Equal(ThrottlingStatus.Passed, first.Status);
        Assert.Equal(ThrottlingStatus.RejectedDueToFullQueue, rejected.Status);
        Assert.Equal(ThrottlingStatus.Passed, after.Status);
    }
}
