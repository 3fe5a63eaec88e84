/*
 * Treats two DateTimes as equal when they differ by less than one second in either direction.
 */
namespace Talk.Platform.Common.Extensions;

public static class DateTimeExtensions
{
    public static bool EqualsBySecond(this DateTime dateTime, DateTime secondDate)
    {
        return Math.Abs((dateTime - secondDate).TotalMilliseconds) < 1000;
    }
}
