/*
 * Tunes the process thread pool and reports its usage. Setup raises both maximums to 32767. It
 * then sets the minimum worker and completion-port thread counts from the processor count times a
 * multiplier, so the pool can create that many threads on demand. GetPoolState reads the
 * configured minimums and computes the threads in use as each maximum minus the available count.
 */
using Talk.Platform.Common.Helpers;

namespace Talk.Platform.Common;

/// <summary>
/// Состояние пула потоков
/// </summary>
public struct ThreadPoolState(int minWorkerThreads, int usedWorkerThreads, int minIocpThreads, int usedIocpThreads)
{
    /// <summary>
    /// Сконфигурированное количество управляемых потоков
    /// </summary>
    public int MinWorkerThreads { get; } = minWorkerThreads;

    /// <summary>
    /// Используется управляемых потоков
    /// </summary>
    public int UsedWorkerThreads { get; } = usedWorkerThreads;

    /// <summary>
    /// Сконфигурированное количество потоков порта завершения ввода-вывода
    /// </summary>
    public int MinIocpThreads { get; } = minIocpThreads;

    /// <summary>
    /// Используемое количество потоков порта завершения ввода-вывода
    /// </summary>
    public int UsedIocpThreads { get; } = usedIocpThreads;
}

/// <summary>
/// Тюнинг пула потоков приложения
/// </summary>
public static class ThreadPoolUtility
{
    public const int MaximumThreads = 32767;

    public static void Setup(double multiplier = 32d, double completionPortMultiplier = 1d, double? processorCount = null, int minThread = 5)
    {
        // A zero or negative multiplier leaves the pool unchanged.
        if (multiplier <= 0) return;

        processorCount ??= Environment.ProcessorCount;

        // With 8 processors, 8 × 32 = 256 workers; with 0.1 processors, 3.2 rounds to 3 and is
        // raised to minThread 5. The result is capped at 32767. Completion ports get 8 × 1 = 8,
        // never fewer than 1.
        var minThreads = Math.Max(minThread, (int)Math.Round(Math.Min(processorCount.Value * multiplier, MaximumThreads), MidpointRounding.AwayFromZero));
        var minCompletionPortThreads = Math.Max(1, (int)Math.Round(Math.Min(processorCount.Value * completionPortMultiplier, MaximumThreads), MidpointRounding.AwayFromZero));

        // Maximums are set first because SetMinThreads fails when a minimum exceeds the current
        // maximum; both return values are ignored.
        ThreadPool.SetMaxThreads(MaximumThreads, MaximumThreads);
        ThreadPool.SetMinThreads(minThreads, minCompletionPortThreads);
    }

    public static ThreadPoolState GetPoolState()
    {
        ThreadPool.GetMinThreads(out var minWorkerThreads, out var minIocpThreadss);
        ThreadPool.GetMaxThreads(out var maxWorkerThreads, out var maxIocpThreads);
        ThreadPool.GetAvailableThreads(out var availableWorkerThreads, out var availableIocpThreads);
        // In use is maximum minus available, e.g. 32767 − 32760 = 7 busy workers.
        return new ThreadPoolState(minWorkerThreads, maxWorkerThreads - availableWorkerThreads, minIocpThreadss, maxIocpThreads - availableIocpThreads);
    }
}
