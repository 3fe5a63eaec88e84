// Stand-in for Vostok.Throttling: a capacity-limited throttler with a bounded wait queue and quotas.
using System.Diagnostics;
using Vostok.Throttling.Config;
using Vostok.Throttling.Quotas;

namespace Vostok.Throttling;

public enum ThrottlingStatus
{
    Passed,
    RejectedDueToFullQueue,
    RejectedDueToDeadline,
    RejectedDueToQuota
}

public interface IThrottlingResult : IDisposable
{
    ThrottlingStatus Status { get; }
    string? RejectionReason { get; }
    TimeSpan WaitTime { get; }
}

public interface IThrottlingProvider
{
    /// <summary>A null deadline waits in the queue for as long as it takes.</summary>
    Task<IThrottlingResult> ThrottleAsync(IReadOnlyDictionary<string, string>? properties, TimeSpan? deadline = null);
}

/// <summary>
/// Admits up to CapacityLimit requests at once; others wait in FIFO order, up to QueueLimit of them.
/// Quotas are asked on admission, with the consumption of the admitted requests.
/// A passed result holds its slot until disposed.
/// </summary>
public class ThrottlingProvider : IThrottlingProvider, IThrottlingQuotaContext
{
    private static readonly IReadOnlyDictionary<string, string> NoProperties = new Dictionary<string, string>();

    private readonly ThrottlingConfiguration configuration;
    private readonly object sync = new();
    private readonly LinkedList<Waiter> queue = new();
    private readonly Dictionary<(string Property, string Value), int> consumption = new();
    private int consumed;

    public ThrottlingProvider(ThrottlingConfiguration configuration) => this.configuration = configuration;

    public async Task<IThrottlingResult> ThrottleAsync(IReadOnlyDictionary<string, string>? properties, TimeSpan? deadline = null)
    {
        properties ??= NoProperties;
        var watch = Stopwatch.StartNew();
        var essentials = configuration.Essentials();
        Waiter waiter;

        lock (sync)
        {
            if (!essentials.Enabled || (queue.Count == 0 && consumed < essentials.CapacityLimit))
                return Admit(properties, TimeSpan.Zero);

            if (queue.Count >= essentials.QueueLimit)
                return new Result(ThrottlingStatus.RejectedDueToFullQueue, "Throttling queue is full.", TimeSpan.Zero);

            if (deadline <= TimeSpan.Zero)
                return new Result(ThrottlingStatus.RejectedDueToDeadline, "Deadline expired before a slot was free.", TimeSpan.Zero);

            waiter = new Waiter(properties, watch);
            waiter.Node = queue.AddLast(waiter);
        }

        if (deadline is { } timeout)
        {
            var completed = await Task.WhenAny(waiter.Completion.Task, Task.Delay(timeout)).ConfigureAwait(false);
            if (completed != waiter.Completion.Task)
            {
                lock (sync)
                {
                    if (waiter.Node.List != null)
                    {
                        queue.Remove(waiter.Node);
                        return new Result(ThrottlingStatus.RejectedDueToDeadline, $"Waited {watch.Elapsed} of deadline {timeout} in the queue.", watch.Elapsed);
                    }
                }
            }
        }

        return await waiter.Completion.Task.ConfigureAwait(false);
    }

    public int GetConsumption(string property, string value) =>
        consumption.TryGetValue((property, value), out var count) ? count : 0;

    /// <summary>Called under the lock.</summary>
    private IThrottlingResult Admit(IReadOnlyDictionary<string, string> properties, TimeSpan waitTime)
    {
        // Only the custom quotas are checked here; the property quotas in the configuration are
        // never applied, whereas Vostok's throttler limits consumption per property value with
        // them.
        foreach (var quota in configuration.CustomQuotas)
        {
            var verdict = quota.Check(properties, this);
            if (!verdict.Allowed)
                return new Result(ThrottlingStatus.RejectedDueToQuota, verdict.RejectionReason, waitTime);
        }

        consumed++;
        foreach (var pair in properties)
            consumption[(pair.Key, pair.Value)] = GetConsumption(pair.Key, pair.Value) + 1;

        return new Result(ThrottlingStatus.Passed, null, waitTime, () => Release(properties));
    }

    private void Release(IReadOnlyDictionary<string, string> properties)
    {
        lock (sync)
        {
            consumed--;
            foreach (var pair in properties)
            {
                var left = GetConsumption(pair.Key, pair.Value) - 1;
                if (left > 0)
                    consumption[(pair.Key, pair.Value)] = left;
                else
                    consumption.Remove((pair.Key, pair.Value));
            }

            var essentials = configuration.Essentials();
            while (queue.First is { } first && (!essentials.Enabled || consumed < essentials.CapacityLimit))
            {
                queue.RemoveFirst();
                var waiter = first.Value;
                waiter.Completion.TrySetResult(Admit(waiter.Properties, waiter.Watch.Elapsed));
            }
        }
    }

    private class Waiter
    {
        public Waiter(IReadOnlyDictionary<string, string> properties, Stopwatch watch)
        {
            Properties = properties;
            Watch = watch;
        }

        public IReadOnlyDictionary<string, string> Properties { get; }
        public Stopwatch Watch { get; }
        public LinkedListNode<Waiter> Node { get; set; } = null!;
        public TaskCompletionSource<IThrottlingResult> Completion { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
    }

    private class Result : IThrottlingResult
    {
        private Action? release;

        public Result(ThrottlingStatus status, string? rejectionReason, TimeSpan waitTime, Action? release = null)
        {
            Status = status;
            RejectionReason = rejectionReason;
            WaitTime = waitTime;
            this.release = release;
        }

        public ThrottlingStatus Status { get; }
        public string? RejectionReason { get; }
        public TimeSpan WaitTime { get; }

        public void Dispose() => Interlocked.Exchange(ref release, null)?.Invoke();
    }
}
