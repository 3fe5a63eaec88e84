/*
 * Returns true when two TimeSpans differ by less than one second either way, so 10.2 s and 9.5 s
 * match.
 */
namespace Talk.Platform.Common.Extensions;

public static class TimeSpanExtensions
{
    public static bool EqualsBySecond(this TimeSpan dateTime, TimeSpan secondDate)
    {
        var difference = dateTime - secondDate;
        return Math.Abs(difference.TotalMilliseconds) < 1000;
    }
}
