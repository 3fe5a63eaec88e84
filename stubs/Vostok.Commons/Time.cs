// Stand-in for Vostok.Commons.Time: time budgets and int-to-TimeSpan extensions
// (020 holds its own TimeSpanArithmetics in this namespace).
using System.Diagnostics;

namespace Vostok.Commons.Time;

public class TimeBudget
{
    private readonly Stopwatch watch;

    private TimeBudget(TimeSpan total)
    {
        Total = total;
        watch = Stopwatch.StartNew();
    }

    public static TimeBudget StartNew(TimeSpan budget) => new(budget);

    public TimeSpan Total { get; }
    public TimeSpan Elapsed => watch.Elapsed;
    public TimeSpan Remaining => Total > Elapsed ? Total - Elapsed : TimeSpan.Zero;
    public bool HasExpired => Elapsed >= Total;
}

public static class TimeSpanConversions
{
    public static TimeSpan Milliseconds(this int value) => TimeSpan.FromMilliseconds(value);
    public static TimeSpan Seconds(this int value) => TimeSpan.FromSeconds(value);
    public static TimeSpan Minutes(this int value) => TimeSpan.FromMinutes(value);
    public static TimeSpan Hours(this int value) => TimeSpan.FromHours(value);
    public static TimeSpan Days(this int value) => TimeSpan.FromDays(value);
}
