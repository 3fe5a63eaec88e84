/*
 * Wraps an async operation in a stopwatch. The histogram record and the debug log happen in a
 * finally block, so an operation that throws or is cancelled is still measured, and its exception
 * still reaches the caller. With processor time on, the CPU time of the whole process is sampled
 * before the call and after it, and the difference is logged.
 */
using System.Diagnostics;
using System.Diagnostics.Metrics;
using Microsoft.Extensions.Logging;

namespace TelnoVik.Talk.TelemetryMetrics;

/// <summary>
/// Times an operation into a histogram in milliseconds and logs the duration; with
/// measureProcessorTime the log also carries the process CPU time spent meanwhile.
/// </summary>
public class OperationTimer
{
    public OperationTimer(ILogger logger, bool measureProcessorTime = true)
    {
        _logger = logger;
        _measureProcessorTime = measureProcessorTime;
    }

    /// <summary>
    /// Adapts a Func&lt;Task&gt; to the generic overload by returning a throwaway true, so both
    /// overloads share one timing path.
    /// </summary>
    public async Task MeasureTime(Func<Task> operation, string operationName, Histogram<long> histogram) =>
        await MeasureTime(async () =>
        {
            await operation();
            return true;
        }, operationName, histogram);

    public async Task<T> MeasureTime<T>(Func<Task<T>> operation, string operationName, Histogram<long> histogram)
    {
        // TotalProcessorTime covers every thread of the process, so concurrent work elsewhere
        // counts in the difference. The value is read only when the flag is on, because asking for
        // the current process costs something on each call.
        var processorTime = _measureProcessorTime ? Process.GetCurrentProcess().TotalProcessorTime : TimeSpan.Zero;
        var stopwatch = Stopwatch.StartNew();
        try
        {
            return await operation();
        }
        finally
        {
            stopwatch.Stop();
            // ElapsedMilliseconds is truncated to whole milliseconds, so an operation of 0.8 ms is
            // recorded as 0.
            histogram.Record(stopwatch.ElapsedMilliseconds);
            if (_measureProcessorTime)
                _logger.LogDebug("Операция {operationName} заняла {elapsedMs} мс, процессорное время {processorMs} мс",
                    operationName, stopwatch.ElapsedMilliseconds, (long)(Process.GetCurrentProcess().TotalProcessorTime - processorTime).TotalMilliseconds);
            else
                _logger.LogDebug("Операция {operationName} заняла {elapsedMs} мс", operationName, stopwatch.ElapsedMilliseconds);
        }
    }

    private readonly ILogger _logger;
    private readonly bool _measureProcessorTime;
}
