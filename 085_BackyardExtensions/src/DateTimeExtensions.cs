using System.Runtime.CompilerServices;

namespace Backyard.Extensions;

/// <summary>
/// Содержит методы-расширения для работы с <see cref="DateTime"/>, <see cref="DateTimeOffset"/> и <see cref="TimeSpan"/>.
/// Включает проверку наличия времени в дате/времени, временных промежутках и генерацию последовательностей с заданным шагом.
/// </summary>
public static class DateTimeExtensions
{
    /// <summary>
    /// TicksPerDay is long, so the modulo below works on whole tick counts without rounding.
    /// </summary>
    private const long TicksPerDay = TimeSpan.TicksPerDay;

    /// <summary>
    /// Возвращает значение, указывающее, содержит ли <see cref="DateTime"/>
    /// информацию о времени (часы, минуты, секунды, миллисекунды).
    /// </summary>
    /// <param name="dateTime">Проверяемая дата и время.</param>
    /// <returns>
    /// <c>true</c>, если дата содержит ненулевой остаток времени от полночи; иначе <c>false</c>.
    /// </returns>
    public static bool ContainsTime(this DateTime dateTime) => dateTime.Ticks % TicksPerDay > 0;

    /// <summary>
    /// Возвращает значение, указывающее, содержит ли <see cref="DateTimeOffset"/>
    /// информацию о времени (часы, минуты, секунды, миллисекунды).
    /// </summary>
    /// <param name="dto">Проверяемая дата и время со смещением часового пояса.</param>
    /// <returns>
    /// <c>true</c>, если дата содержит ненулевой остаток времени от полночи; иначе <c>false</c>.
    /// </returns>
    public static bool ContainsTime(this DateTimeOffset dto) => dto.Ticks % TicksPerDay > 0;

    /// <summary>
    /// Возвращает значение, указывающее, содержит ли <see cref="TimeSpan"/>
    /// информацию о времени (часы, минуты, секунды, миллисекунды).
    /// </summary>
    /// <param name="timeSpan">Проверяемый временной промежуток.</param>
    /// <returns>
    /// <c>true</c>, если промежуток содержит ненулевой остаток времени от полночи; иначе <c>false</c>.
    /// </returns>
    public static bool ContainsTime(this TimeSpan timeSpan) => timeSpan.Ticks % TicksPerDay != 0;

    /// <summary>
    /// Генерирует последовательность дат от указанной даты до целевой включительно с заданным шагом.
    /// </summary>
    public static IEnumerable<DateTime> Sequence(DateTime from, DateTime toInclusive, TimeSpan period) =>
        Sequence(from, toInclusive, period.Ticks);

    /// <summary>
    /// Генерирует последовательность дат от указанной даты до целевой включительно с заданным шагом.
    /// </summary>
    public static IEnumerable<DateTime> Sequence(DateTime from, DateTime toInclusive, TimeOnly period) =>
        Sequence(from, toInclusive, period.Ticks);

    /// <summary>
    /// Генерирует последовательность дат от указанной даты до целевой включительно с шагом в тиках.
    /// </summary>
    /// <exception cref="ArgumentException">Значения <see cref="DateTime.Kind"/> различаются.</exception>
    public static IEnumerable<DateTime> Sequence(
        DateTime from,
        DateTime toInclusive,
        long ticksPeriod)
    {
        // Mixing Kind values would produce results whose ticks mean different clocks. The check
        // rejects this instead of picking one Kind.
        if (from.Kind != toInclusive.Kind)
            throw new ArgumentException("DateTime kinds must be the same");

        // The results take the Kind of from. Whether a step of zero or a negative step is allowed
        // is left to Enumerable.Sequence.
        return Enumerable.Sequence(from.Ticks, toInclusive.Ticks, ticksPeriod).Select(x => new DateTime(x, from.Kind));
    }

    /// <summary>
    /// Генерирует последовательность дат от указанной даты до целевой включительно с заданным шагом.
    /// </summary>
    public static IEnumerable<DateTimeOffset> Sequence(
        DateTimeOffset from,
        DateTimeOffset toInclusive,
        TimeSpan period) => Sequence(from, toInclusive, period.Ticks);

    /// <summary>
    /// Генерирует последовательность дат от указанной даты до целевой включительно с заданным шагом.
    /// </summary>
    public static IEnumerable<DateTimeOffset> Sequence(
        DateTimeOffset from,
        DateTimeOffset toInclusive,
        TimeOnly period) => Sequence(from, toInclusive, period.Ticks);

    /// <summary>
    /// Генерирует последовательность дат от указанной даты до целевой включительно с шагом в тиках.
    /// </summary>
    /// <exception cref="ArgumentException">Смещения часового пояса различаются.</exception>
    public static IEnumerable<DateTimeOffset> Sequence(
        DateTimeOffset from,
        DateTimeOffset toInclusive,
        long ticksPeriod)
    {
        // Only offsets are compared. Raw ticks are used, which is valid only when both values
        // share one offset.
        if (from.Offset != toInclusive.Offset)
            throw new ArgumentException("DateTimeOffset offsets must be the same");

        // Every result keeps the offset of from.
        return Enumerable.Sequence(from.Ticks, toInclusive.Ticks, ticksPeriod).Select(x => new DateTimeOffset(x, from.Offset));
    }

    /// <summary>
    /// Генерирует последовательность дат от указанной даты до целевой включительно
    /// для типа <see cref="DateOnly"/> с целочисленными днями.
    /// Количество дат в промежутке: (toInclusive.DayNumber - from.DayNumber) / daysPeriod + 1.
    /// </summary>
    public static IEnumerable<DateOnly> Sequence(
        DateOnly from,
        DateOnly toInclusive,
        int daysPeriod) => Enumerable.Sequence(from.DayNumber, toInclusive.DayNumber, daysPeriod).Select(DateOnly.FromDayNumber);
}
