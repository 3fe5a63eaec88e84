/*
 * Extension helpers that round, truncate and snap DateTime and DateTimeOffset values to day or
 * month boundaries, keeping the input's Kind or Offset. They also join a date with a separate time
 * of day, shift wall-clock times to UTC by an offset, and parse "GMT" offset strings into a
 * TimeSpan. ToEndOfTheDay builds on the private Tomorrow, which builds on ToStartOfTheDay, and the
 * DateTime overload of ConcatWithTimePart delegates to the DateOnly one.
 */
using System;
using System.Text.RegularExpressions;

namespace Talk.Platform.Common.Date;

public static class DateTimeUtils
{
    /// <summary>
    /// Accepts "GMT" with an optional sign, hours 0 to 12 with an optional leading zero, an
    /// optional colon, and optional minutes of 00 or 30. For example, "GMT+5:30", "GMT-0330" and
    /// "GMT3" match.
    /// </summary>
    private static readonly Regex TimezoneRegex = new("^GMT(?<sign>[+-])?(?<hours>1[0-2]|0?\\d):?(?<minutes>00|30)?$",
        RegexOptions.Compiled);
    
    public static DateTime Round(this DateTime date, TimeSpan span)
    {
        // Adds half a span plus one tick, then divides as integers, so an offset of half a span or
        // more rounds up. For example, with a one-minute span, 10:00:30 gives (300,000,000 +
        // 300,000,000 + 1) / 600,000,000 = 1, so the result is 10:01.
        return new DateTime(((date.Ticks + (span.Ticks / 2) + 1) / span.Ticks) * span.Ticks, date.Kind);
    }

    public static DateTime StartOfDay(this DateTime date)
    {
        return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, date.Kind);
    }

    public static DateTimeOffset ToStartOfTheDay(this DateTimeOffset dateTimeOffset)
    {
        return new DateTimeOffset(dateTimeOffset.Year, dateTimeOffset.Month, dateTimeOffset.Day, 0, 0, 0,
            dateTimeOffset.Offset);
    }
    
    public static DateTimeOffset ToEndOfTheDay(this DateTimeOffset dateTimeOffset)
    {
        // This is the next midnight minus one tick, so the result is 23:59:59.9999999 in the same
        // offset.
        return Tomorrow(dateTimeOffset).AddTicks(-1);
    }

    public static DateOnly ToStartOfTheMonth(this DateTimeOffset dateTimeOffset)
    {
        return new DateOnly(dateTimeOffset.Year, dateTimeOffset.Month, 1);
    }

    private static DateTimeOffset Tomorrow(this DateTimeOffset dateTimeOffset) =>
        ToStartOfTheDay(dateTimeOffset).AddDays(1);

    public static DateTime ConcatWithTimePart(this DateOnly datePart, DateTime timePart)
    {
        // The date comes from datePart; the time of day and the Kind come from timePart.
        return datePart.ToDateTime(TimeOnly.FromTimeSpan(timePart.TimeOfDay), timePart.Kind);
    }

    public static DateTime ConcatWithTimePart(this DateTime datePart, DateTime timePart)
    {
        // The time of day and the Kind of datePart are discarded.
        return DateOnly.FromDateTime(datePart).ConcatWithTimePart(timePart);
    }

    public static DateTime TruncateMicroseconds(this DateTime dateTime)
    {
        const long millisecond = TimeSpan.TicksPerMillisecond;
        // Drops everything below whole milliseconds, so 12:00:00.1234567 becomes 12:00:00.123.
        return new DateTime(dateTime.Ticks - (dateTime.Ticks % millisecond), dateTime.Kind);
    }
    
    public static DateTime TruncateSeconds(this DateTime dateTime)
    {
        const long minute = TimeSpan.TicksPerMinute;
        return new DateTime(dateTime.Ticks - (dateTime.Ticks % minute), dateTime.Kind);
    }
    
    public static DateTime TruncateMinutes(this DateTime dateTime)
    {
        const long hour = TimeSpan.TicksPerHour;
        return new DateTime(dateTime.Ticks - (dateTime.Ticks % hour), dateTime.Kind);
    }

    public static DateTime ToUtcWithOffset(this DateTime dateTime, TimeSpan utcOffset)
    {
        // A Local or Unspecified value is treated as wall time at utcOffset, so 15:00 at +03:00
        // becomes 12:00 UTC. A UTC value is returned unchanged.
        return dateTime.Kind != DateTimeKind.Utc
            ? new DateTime(dateTime.Add(-utcOffset).Ticks, DateTimeKind.Utc)
            : dateTime;
    }
    
    public static DateTimeOffset ToDateTimeOffset(this DateTime dateTime, TimeSpan timezoneOffset)
    {
        // The DateTimeOffset constructor takes a zero offset for UTC input and the machine's local
        // offset otherwise. ToOffset then expresses the same instant in timezoneOffset.
        return new DateTimeOffset(dateTime).ToOffset(timezoneOffset);
    }
    
    public static bool TryGetTimeOffset(string timezone, out TimeSpan timeOffset)
    {
        timeOffset = TimeSpan.Zero;

        if (string.IsNullOrEmpty(timezone))
        {
            return false;
        }

        if (timezone == "GMT")
            return true;

        // On no match, every group's Value is empty, so the sign counts as positive and the empty
        // hours fail to parse, which returns false.
        var match = TimezoneRegex.Match(timezone);
        bool isPositive;

        var sign = match.Groups["sign"].Value;
        var hoursStr = match.Groups["hours"].Value;
        var minutesStr = match.Groups["minutes"].Value;

        if (string.IsNullOrEmpty(sign) || sign == "+")
        {
            isPositive = true;
        }
        else
        {
            if (sign == "-")
            {
                isPositive = false;
            }
            else
            {
                return false;
            }
        }

        if (!int.TryParse(hoursStr, out var hours))
        {
            return false;
        }

        // The sign is applied to both hours and minutes so the TimeSpan parts agree. For example,
        // "GMT-3:30" gives -3 and -30, which is -03:30; negating only the hours would give -02:30.
        hours = isPositive ? hours : -hours;

        if (string.IsNullOrEmpty(minutesStr))
        {
            timeOffset = new TimeSpan(hours, 0, 0);
            return true;
        }

        if (!int.TryParse(minutesStr, out var minutes))
        {
            return false;
        }

        minutes = isPositive ? minutes : -minutes;
        timeOffset = new TimeSpan(hours, minutes, 0);
        return true;
    }
}
