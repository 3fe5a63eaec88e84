using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Backyard.Extensions;

/// <summary>
/// Высокопроизводительная неизменяемая коллекция временных интервалов.
/// Хранит границы в виде плотно упакованных чисел минут.
/// </summary>
[DebuggerDisplay("TimeIntervalCollection: Count = {Count}, Range: {MinStart} - {MaxEnd}")]
public sealed class TimeIntervalCollection : IEnumerable<(DateTime Start, DateTime End)>
{
    /// <summary>Минимальная поддерживаемая дата; также является началом плотного диапазона минут.</summary>
    private static readonly DateTime AbsoluteMinDate = new DateTime(2000, 1, 1, 0, 0, 0);

    /// <summary>Гранулярность маски по умолчанию — 30 минут.</summary>
    private static readonly TimeSpan DefaultGranularity = TimeSpan.FromMinutes(30);

    /// <summary>Начало окна маски, выровненное по гранулярности.</summary>
    private readonly DateTime _baseDate;

    /// <summary>Кэшированный конец последнего объединенного интервала либо null для пустой коллекции.</summary>
    private readonly DateTime? _maxEnd;

    /// <summary>Кэшированная покрытая общая продолжительность объединенных интервалов.</summary>
    private readonly TimeSpan _totalDuration;

    /// <summary>64-битная грубая маска, предварительно вычисленная из объединенных интервалов во фиксированном окне.</summary>
    private readonly ulong[] _packedIntervalsPlaceholder = null!;

    /// <summary>Отсортированные объединенные интервалы: старшие 32 бита — смещение начала в минутах от 2000-01-01, младшие — длина в минутах.</summary>
    private readonly ulong[] _mergedIntervals;

    /// <summary>
    /// Создает коллекцию, объединяя пересекающиеся и касающиеся интервалы; время учитывается с точностью до минуты.
    /// </summary>
    public TimeIntervalCollection(
        IEnumerable<(DateTime Start, DateTime End)> intervals,
        TimeProvider? timeProvider = null,
        TimeSpan? granularity = null)
    {
        ArgumentNullException.ThrowIfNull(intervals);

        var step = (granularity ?? DefaultGranularity).Ticks;
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(step, nameof(granularity));
        var now = (timeProvider ?? TimeProvider.System).GetLocalNow().DateTime;
        _baseDate = new DateTime(now.Ticks - now.Ticks % step);

        var packed = new List<ulong>();
        foreach (var (start, end) in intervals)
            packed.Add(PackInterval(start, end));
        packed.Sort();

        _mergedIntervals = MergePackedIntervals(packed);
        _maxEnd = _mergedIntervals.Length == 0 ? null : UnpackInterval(_mergedIntervals[^1]).End;
        foreach (var interval in _mergedIntervals)
            _totalDuration += TimeSpan.FromMinutes((uint)interval);
    }

    public int Count => _mergedIntervals.Length;

    public bool IsEmpty => Count == 0;

    public DateTime? MinStart => IsEmpty ? null : UnpackInterval(_mergedIntervals[0]).Start;

    public DateTime? MaxEnd => _maxEnd;

    public TimeSpan TotalDuration => _totalDuration;

    public IEnumerator<(DateTime Start, DateTime End)> GetEnumerator()
    {
        foreach (var packed in _mergedIntervals)
            yield return UnpackInterval(packed);
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static ulong PackInterval(DateTime start, DateTime end)
    {
        if (start < AbsoluteMinDate)
            throw new ArgumentOutOfRangeException(nameof(start), $"Дата начала не может быть раньше {AbsoluteMinDate:d}.");

        if (start > end)
            throw new ArgumentException("Дата начала не может быть позже даты окончания.");

        // Seconds are dropped: both bounds are truncated to whole minutes.
        var startMinutes = (long)(start - AbsoluteMinDate).TotalMinutes;
        var endMinutes = (long)(end - AbsoluteMinDate).TotalMinutes;
        return ((ulong)startMinutes << 32) | (uint)(endMinutes - startMinutes);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static (DateTime Start, DateTime End) UnpackInterval(ulong packed)
    {
        var start = AbsoluteMinDate.AddMinutes((uint)(packed >> 32));
        return (start, start.AddMinutes((uint)packed));
    }

    private static ulong[] MergePackedIntervals(List<ulong> sortedIntervals)
    {
        var merged = new List<ulong>(sortedIntervals.Count);
        ulong currentStart = 0, currentEnd = 0;
        var found = false;

        foreach (var packed in sortedIntervals)
        {
            ulong start = packed >> 32, end = start + (uint)packed;

            // Zero-length intervals are dropped, as in DateIntervalCollection.
            if (start == end)
                continue;

            if (found && start <= currentEnd)
            {
                if (end > currentEnd)
                    currentEnd = end;
                continue;
            }

            if (found)
                merged.Add((currentStart << 32) | (currentEnd - currentStart));
            currentStart = start;
            currentEnd = end;
            found = true;
        }

        if (found)
            merged.Add((currentStart << 32) | (currentEnd - currentStart));

        return merged.ToArray();
    }
}
