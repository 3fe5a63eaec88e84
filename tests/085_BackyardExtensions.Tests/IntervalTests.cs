using Backyard.Extensions;

namespace Backyard.Extensions.Tests;

public class IntervalTests
{
    private static readonly DateTime Day = new(2025, 3, 10);

    [Fact]
    public void TimeIntervals_MergeOverlappingAndTouching_DropEmpty_KeepGaps()
    {
        var collection = new[]
        {
            (Day.AddHours(9), Day.AddHours(10)),
            (Day.AddHours(9.5), Day.AddHours(11)),   // overlaps
            (Day.AddHours(11), Day.AddHours(12)),    // touches
            (Day.AddHours(13), Day.AddHours(13)),    // empty
            (Day.AddHours(14), Day.AddHours(14.25)),
        }.ToTimeIntervalCollection();

        Assert.Equal([(Day.AddHours(9), Day.AddHours(12)), (Day.AddHours(14), Day.AddHours(14.25))], collection.ToArray());
        Assert.Equal(TimeSpan.FromMinutes(195), collection.TotalDuration);
        Assert.Equal(Day.AddHours(14.25), collection.MaxEnd);
    }

    [Fact]
    public void TimeIntervals_RejectReversedAndTooEarly()
    {
        Assert.Throws<ArgumentException>(() => new[] { (Day.AddHours(2), Day.AddHours(1)) }.ToTimeIntervalCollection());
        Assert.Throws<ArgumentOutOfRangeException>(() => new[] { (new DateTime(1999, 12, 31), Day) }.ToTimeIntervalCollection());
    }

    [Fact]
    public void DateIntervals_MergeTouchingDays_AndFindNextUncoveredDate()
    {
        var collection = new[] { (Day, Day.AddDays(2)), (Day.AddDays(2), Day.AddDays(4)), (Day.AddDays(6), Day.AddDays(7)) }
            .ToDateIntervalCollection();

        Assert.Equal(2, collection.Count);
        Assert.Equal(Day.AddDays(4), collection.GetNextUncoveredDate(Day.AddDays(1).AddHours(15)));
        Assert.Equal(Day.AddDays(5), collection.GetNextUncoveredDate(Day.AddDays(5)));
    }
}
