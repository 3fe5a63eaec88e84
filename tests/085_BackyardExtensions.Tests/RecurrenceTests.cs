/*
 * Parses RRULE strings into Recurrence patterns, enumerates dates with
 * DateTimeHelper.GetNextOccurrences, and checks that ToRRule writes each pattern back unchanged.
 */
using Backyard.Extensions.DateRecurrence;

namespace Backyard.Extensions.Tests;

public class RecurrenceTests
{
    /// <summary>
    /// From Wednesday 2025-01-01, every other week on Monday and Friday gives Jan 3, skips the week
    /// of Jan 6, then gives Jan 13, 17 and 27. Day 31 and day -1 both land on the month's last day,
    /// and -1FR is the last Friday. 2SU in May starts in 2026 because May 2025 falls before the
    /// start date.
    /// </summary>
    [Theory]
    [InlineData("FREQ=WEEKLY;INTERVAL=2;BYDAY=MO,FR", "2025-01-01", "2025-01-03,2025-01-13,2025-01-17,2025-01-27")]
    [InlineData("FREQ=MONTHLY;INTERVAL=1;BYMONTHDAY=31", "2025-01-31", "2025-01-31,2025-02-28,2025-03-31,2025-04-30")]
    [InlineData("FREQ=MONTHLY;INTERVAL=1;BYMONTHDAY=-1", "2025-01-01", "2025-01-31,2025-02-28,2025-03-31,2025-04-30")]
    [InlineData("FREQ=MONTHLY;INTERVAL=1;BYDAY=-1FR", "2025-01-01", "2025-01-31,2025-02-28,2025-03-28,2025-04-25")]
    [InlineData("FREQ=YEARLY;INTERVAL=1;BYMONTH=5;BYDAY=2SU", "2025-06-01", "2026-05-10,2027-05-09,2028-05-14,2029-05-13")]
    public void RRule_GivesOccurrencesAndRoundTrips(string rrule, string from, string expected)
    {
        var pattern = Recurrence.FromRRule(rrule);

        var dates = DateTimeHelper.GetNextOccurrences(DateOnly.Parse(from), new DateOnly(2030, 1, 1), pattern).Take(4);

        Assert.Equal(expected.Split(',').Select(DateOnly.Parse), dates);
        Assert.Equal(rrule, pattern.ToRRule());
    }

    [Fact]
    public void RRule_MonthlyWithoutMonthDay_TakesDayOfStart()
    {
        // Without BYMONTHDAY, the day of the start date, the 15th, repeats each month up to the
        // end date.
        var pattern = Recurrence.FromRRule("FREQ=MONTHLY;INTERVAL=1");

        var dates = DateTimeHelper.GetNextOccurrences(new DateOnly(2025, 1, 15), new DateOnly(2025, 3, 31), pattern);

        Assert.Equal([new DateOnly(2025, 1, 15), new DateOnly(2025, 2, 15), new DateOnly(2025, 3, 15)], dates);
    }

    [Fact]
    public void RRule_WithoutSupportedFreq_Throws()
    {
        // A DAILY frequency is rejected as soon as the rule is parsed.
        Assert.Throws<NotSupportedException>(() => Recurrence.FromRRule("FREQ=DAILY;INTERVAL=1"));
    }
}
