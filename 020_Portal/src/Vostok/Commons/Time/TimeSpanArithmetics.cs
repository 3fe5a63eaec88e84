/*
 * Adds tick-based arithmetic to TimeSpan: scaling, absolute value, min and max of two or three
 * values, clamping, and cutting a value by the smaller of an absolute amount and a relative one.
 * Scaling casts the product back to long ticks, which truncates toward zero.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Vostok.Commons.Time;

[SuppressMessage("ReSharper", "IntroduceOptionalParameters.Global", Justification = "Too many overloads")]
internal static class TimeSpanArithmetics
{
    /// <summary>
    /// The cast to long drops the fraction: 10 ticks times 0.25 gives 2.5, which becomes 2 ticks.
    /// </summary>
    public static TimeSpan Multiply(this TimeSpan time, double multiplier) =>
        TimeSpan.FromTicks((long)(time.Ticks * multiplier));

    public static TimeSpan Divide(this TimeSpan time, double divisor) =>
        TimeSpan.FromTicks((long)(time.Ticks / divisor));

    public static TimeSpan Abs(this TimeSpan time) =>
        time.Ticks >= 0 ? time : time.Negate();

    public static TimeSpan Min(TimeSpan time1, TimeSpan time2) =>
        time1 <= time2 ? time1 : time2;

    public static TimeSpan Min(TimeSpan time1, TimeSpan time2, TimeSpan time3) =>
        Min(time1, Min(time2, time3));

    public static TimeSpan Max(TimeSpan time1, TimeSpan time2) =>
        time1 >= time2 ? time1 : time2;

    public static TimeSpan Max(TimeSpan time1, TimeSpan time2, TimeSpan time3) =>
        Max(time1, Max(time2, time3));

    /// <summary>
    /// Throws when the bounds are reversed. Clamping 5s to [1s, 3s] gives Min(5s, 3s) = 3s and then
    /// Max(3s, 1s) = 3s.
    /// </summary>
    public static TimeSpan Clamp(this TimeSpan time, TimeSpan min, TimeSpan max)
    {
        if (min > max)
            throw new ArgumentException($"Expected min <= max, but actually min = {min}, max = {max}.");

        return Max(Min(time, max), min);
    }

    /// <summary>
    /// Subtracts the smaller of the two cuts: base 10s, absolute 2s and relative 0.5 give Min(2s,
    /// 5s) = 2s, so the result is 8s.
    /// </summary>
    public static TimeSpan Cut(this TimeSpan baseValue, TimeSpan absoluteValueToCut, double relativeValueToCut) =>
        baseValue - Min(absoluteValueToCut, baseValue.Multiply(relativeValueToCut));
}
