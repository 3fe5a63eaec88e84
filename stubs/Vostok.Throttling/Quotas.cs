// Stand-in for Vostok.Throttling.Quotas: quotas the throttler asks before letting a request in.
using System.Diagnostics;

namespace Vostok.Throttling.Quotas;

public interface IThrottlingQuotaContext
{
    /// <summary>How many admitted, not yet released requests carry this property value.</summary>
    int GetConsumption(string property, string value);
}

public interface IThrottlingQuota
{
    ThrottlingQuotaVerdict Check(IReadOnlyDictionary<string, string> properties, IThrottlingQuotaContext context);
}

public class ThrottlingQuotaVerdict
{
    private static readonly ThrottlingQuotaVerdict Allowing = new(true, null);

    private ThrottlingQuotaVerdict(bool allowed, string? rejectionReason)
    {
        Allowed = allowed;
        RejectionReason = rejectionReason;
    }

    public bool Allowed { get; }
    public string? RejectionReason { get; }

    public static ThrottlingQuotaVerdict Allow() => Allowing;

    public static ThrottlingQuotaVerdict Reject(string reason) => new(false, reason);
}

public class ThreadPoolOverloadQuotaOptions
{
    public int AllowedSecondsInExhaustion { get; set; }
}

/// <summary>
/// Rejects while the worker pool has used up its minimum threads, has queued work, and has stayed
/// so longer than the allowed seconds.
/// </summary>
public class ThreadPoolOverloadQuota : IThrottlingQuota
{
    private readonly ThreadPoolOverloadQuotaOptions options;
    private readonly Stopwatch exhaustion = new();

    public ThreadPoolOverloadQuota(ThreadPoolOverloadQuotaOptions options) => this.options = options;

    public ThrottlingQuotaVerdict Check(IReadOnlyDictionary<string, string> properties, IThrottlingQuotaContext context)
    {
        ThreadPool.GetMinThreads(out var minWorkers, out _);
        ThreadPool.GetMaxThreads(out var maxWorkers, out _);
        ThreadPool.GetAvailableThreads(out var availableWorkers, out _);
        var exhausted = maxWorkers - availableWorkers >= minWorkers && ThreadPool.PendingWorkItemCount > 0;

        lock (exhaustion)
        {
            if (!exhausted)
            {
                exhaustion.Reset();
                return ThrottlingQuotaVerdict.Allow();
            }

            if (!exhaustion.IsRunning)
                exhaustion.Start();

            return exhaustion.Elapsed.TotalSeconds > options.AllowedSecondsInExhaustion
                ? ThrottlingQuotaVerdict.Reject($"Thread pool has been exhausted for {exhaustion.Elapsed.TotalSeconds:0} seconds.")
                : ThrottlingQuotaVerdict.Allow();
        }
    }
}
