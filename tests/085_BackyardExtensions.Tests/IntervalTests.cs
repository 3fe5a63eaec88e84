/*
 * Checks the Backyard.Extensions helpers: time and date interval collections,
 * TimeSpan.ContainsTime, phone masking, the ValidateObject attribute and
 * AsyncEnumerableBufferReader. Each test builds its input inline and asserts on the result, with
 * no state shared between tests.
 */
using Backyard.Extensions;

namespace Backyard.Extensions.Tests;

public class IntervalTests
{
    private static readonly DateTime Day = new(2025, 3, 10);

    [Fact]
    public void TimeIntervals_MergeOverlappingAndTouching_DropEmpty_KeepGaps()
    {
        // Worked case: 9:00–10:00 and 9:30–11:00 overlap into 9:00–11:00, and 11:00–12:00 touches
        // it and extends it to 12:00. The empty 13:00 interval is dropped and 14:00–14:15 stays
        // separate. The total is 180 + 15 = 195 minutes, and the latest end is 14:15.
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
        // A reversed interval throws ArgumentException, while a start in 1999 is rejected as out
        // of range.
        Assert.Throws<ArgumentException>(() => new[] { (Day.AddHours(2), Day.AddHours(1)) }.ToTimeIntervalCollection());
        Assert.Throws<ArgumentOutOfRangeException>(() => new[] { (new DateTime(1999, 12, 31), Day) }.ToTimeIntervalCollection());
    }

    [Fact]
    public void DateIntervals_MergeTouchingDays_AndFindNextUncoveredDate()
    {
        // Day..Day+2 and Day+2..Day+4 touch and merge, which leaves two intervals. A moment inside
        // the merged interval maps to its end, Day+4, and a date in the gap maps to itself.
        var collection = new[] { (Day, Day.AddDays(2)), (Day.AddDays(2), Day.AddDays(4)), (Day.AddDays(6), Day.AddDays(7)) }
            .ToDateIntervalCollection();

        Assert.Equal(2, collection.Count);
        Assert.Equal(Day.AddDays(4), collection.GetNextUncoveredDate(Day.AddDays(1).AddHours(15)));
        Assert.Equal(Day.AddDays(5), collection.GetNextUncoveredDate(Day.AddDays(5)));
    }

    [Fact]
    public void NegativeTimeSpan_WithTimePart_ContainsTime()
    {
        Assert.True(TimeSpan.FromHours(-1).ContainsTime());
        // Minus one hour has a time part, while minus one whole day has none.
        Assert.False(TimeSpan.FromDays(-1).ContainsTime());
    }
}

public class ExtensionsTests
{
    [Theory]
    [InlineData("5", "*")]
    [InlineData("ext 5", "*** *")]
    [InlineData("8 912 345", "8 9** ***")]
    public void MaskPhone_HandlesFewDigits(string phone, string expected)
    {
        // Spaces stay and every other character is masked, except the leading "8 9" of the longer
        // number, so inputs with a single digit keep nothing visible.
        Assert.Equal(expected, DataMasker.MaskPhone(phone));
    }

    private class Order
    {
        [Backyard.Extensions.Validation.ValidateObject]
        public Order? Parent { get; set; }
    }

    [Fact]
    public void ValidateObject_AcceptsNullOptionalObject()
    {
        var order = new Order();

        // validateAllProperties is true, so the property-level ValidateObject attribute runs on
        // the null Parent.
        Assert.True(System.ComponentModel.DataAnnotations.Validator.TryValidateObject(
            order, new System.ComponentModel.DataAnnotations.ValidationContext(order), null, true));
    }

    [Fact]
    public async Task BufferReader_StoppedEarly_DisposesSource()
    {
        var disposed = new TaskCompletionSource();

        // An endless source whose finally block runs only when its enumerator is disposed.
        // Task.Yield makes each item complete asynchronously.
        async IAsyncEnumerable<int> Source()
        {
            try
            {
                for (var i = 0; ; i++)
                {
                    await Task.Yield();
                    yield return i;
                }
            }
            finally
            {
                disposed.TrySetResult();
            }
        }

        // Breaking after the first item must make the reader dispose the source, which completes
        // disposed. If it does not, WaitAsync fails with a TimeoutException after 5 s.
        await foreach (var _ in new AsyncEnumerableBufferReader<int>(Source(), 1).Read(CancellationToken.None))
            break;

        await disposed.Task.WaitAsync(TimeSpan.FromSeconds(5));
    }
}
