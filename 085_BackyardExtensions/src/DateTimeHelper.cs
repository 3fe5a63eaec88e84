using System.Runtime.CompilerServices;
using Backyard.Extensions.DateRecurrence;

namespace Backyard.Extensions;

/// <summary>
/// Вспомогательные методы для вычисления и сравнения дат.
/// </summary>
public static class DateTimeHelper
{
    /// <summary>
    /// Возвращает даты начала и окончания для указанного года и месяца.
    /// </summary>
    /// <param name="year">Год</param>
    /// <param name="month">Месяц</param>
    /// <remarks>
    /// Сложность пропорциональна <c>O(1)</c>: обе даты вычисляются математически одновременно.
    /// </remarks>
    public static (DateTime Start, DateTime End) GetMonthBounds(int year, int month)
    {
        var start = new DateTime(year, month, 1);
        // End is the last day of the month and is inclusive here, unlike the exclusive ends used
        // in DateIntervalCollection.
        var end = new DateTime(year, month, DateTime.DaysInMonth(year, month));
        return (start, end);
    }

    /// <summary>
    /// Возвращает последовательность дат, соответствующих шаблону,
    /// в пределах указанного диапазона. Обе границы диапазона включаются.
    /// </summary>
    /// <param name="from">Начальная дата последовательности.</param>
    /// <param name="toInclusive">Конечная дата последовательности.</param>
    /// <param name="pattern">Шаблон повторения <see cref="RecurrencePattern"/>.</param>
    /// <returns>
    /// Последовательность дат <c>[from, toInclusive]</c>, соответствующих правилу повторения.
    /// </returns>
    /// <remarks>
    /// Сложность зависит от реализации <see cref="RecurrencePattern.Generate"/>:
    /// перебор прекращается на первой дате после <paramref name="toInclusive"/>.
    /// </remarks>
    /// <exception cref="ArgumentNullException"><paramref name="pattern"/> имеет значение <c>null</c>.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="from"/> позже <paramref name="toInclusive"/>.</exception>
    public static IEnumerable<DateOnly> GetNextOccurrences(
        DateOnly from,
        DateOnly toInclusive,
        RecurrencePattern pattern)
    {
        ArgumentNullException.ThrowIfNull(pattern);
        // Checked only on first enumeration, because this is an iterator.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(from, toInclusive);

        // Generation starts at from, but earlier dates are still filtered below. The loop stops at
        // the first date past toInclusive, so the pattern must produce dates in ascending order.
        foreach (var occurrence in pattern.Generate(from))
        {
            if (occurrence > toInclusive)
                break;

            if (occurrence >= from)
                yield return occurrence;
        }
    }

    /// <summary>
    /// Возвращает последовательность следующих дат со временем, соответствующих шаблону
    /// в пределах указанного временного диапазона.
    /// </summary>
    /// <param name="from">Начальная дата последовательности с указанием времени. Время суток и вид даты сохраняются в результатах.</param>
    /// <param name="toInclusive">Конечная дата последовательности с указанием времени.</param>
    /// <param name="pattern">Шаблон повторения <see cref="RecurrencePattern"/>.</param>
    /// <returns>
    /// Последовательность дат со временем <c>[from, toInclusive]</c>, соответствующих правилу повторения.
    /// </returns>
    /// <remarks>
    /// Сложность эквивалентна перегрузке для <see cref="DateOnly"/>.
    /// </remarks>
    /// <exception cref="ArgumentException">Значения <see cref="DateTime.Kind"/> различаются.</exception>
    public static IEnumerable<DateTime> GetNextOccurrences(
        DateTime from,
        DateTime toInclusive,
        RecurrencePattern pattern)
    {
        if (from.Kind != toInclusive.Kind)
            throw new ArgumentException("DateTime kinds must be the same");

        var fromDate = DateOnly.FromDateTime(from);
        var toDate = DateOnly.FromDateTime(toInclusive);
        // The time of day of from is applied to every occurrence. An occurrence on the last day
        // can then fall after toInclusive and be cut off.
        var timeOfDay = from.TimeOfDay;

        foreach (var occurrence in GetNextOccurrences(fromDate, toDate, pattern))
        {
            var occurrenceKey = occurrence.ToDateTime(TimeOnly.FromTimeSpan(timeOfDay), from.Kind);
            if (occurrenceKey > toInclusive)
                break;

            yield return occurrenceKey;
        }
    }

    /// <summary>
    /// Возвращает последовательность следующих дат со временем и смещением, соответствующих шаблону
    /// в пределах указанного временного диапазона.
    /// </summary>
    /// <param name="from">Начальная дата последовательности с указанием времени. Время суток и смещение часового пояса сохраняются в результатах.</param>
    /// <param name="toInclusive">Конечная дата последовательности с указанием времени.</param>
    /// <param name="pattern">Шаблон повторения <see cref="RecurrencePattern"/>.</param>
    /// <returns>
    /// Последовательность дат со временем и смещением <c>[from, toInclusive]</c>, соответствующих правилу повторения.
    /// </returns>
    /// <remarks>
    /// Обратитесь к документации <see cref="GetNextOccurrences(DateTime,DateTime,RecurrencePattern)"/> для анализа сложности,
    /// эквивалентной расчётам без времени и смещения.
    /// </remarks>
    public static IEnumerable<DateTimeOffset> GetNextOccurrences(
        DateTimeOffset from,
        DateTimeOffset toInclusive,
        RecurrencePattern pattern)
    {
        if (from.Offset != toInclusive.Offset)
            throw new ArgumentException("DateTime kinds must be the same");

        var fromDate = DateOnly.FromDateTime(from.DateTime);
        var toDate = DateOnly.FromDateTime(toInclusive.DateTime);
        var timeOfDay = from.TimeOfDay;
        var offset = from.Offset;

        foreach (var occurrence in GetNextOccurrences(fromDate, toDate, pattern))
        {
            // The DateTime built here has Unspecified kind, which the DateTimeOffset constructor
            // accepts with any offset.
            var dateTime = occurrence.ToDateTime(TimeOnly.FromTimeSpan(timeOfDay));
            var occurrenceKey = new DateTimeOffset(dateTime, offset);
            if (occurrenceKey > toInclusive)
                break;

            yield return occurrenceKey;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static bool Intersects(
        (DateTime Start, DateTime End) a,
        (DateTime Start, DateTime End) b) =>
        a.Start < b.End && a.End > b.Start;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static DateTime Min(DateTime a, DateTime b) => a < b ? a : b;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static DateTime Max(DateTime a, DateTime b) => a > b ? a : b;
}
