using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Backyard.Extensions;

/// <summary>
/// Создает неизменяемую коллекцию непересекающихся интервалов дат.
/// </summary>
/// <remarks>
/// <para>
/// Класс полезен для календарных ограничений, расписаний, слотов встреч, периодов занятости, праздничных дат и правил выбора дат.
/// </para>
/// <para>
/// Начало интервала включается, окончание — нет. Время не учитывается: даты нормализуются через <see cref="DateTime.Date"/>.
/// Поэтому разные моменты одного дня считаются одной и той же датой.
/// </para>
/// <para>
/// При создании коллекции все интервалы сортируются, а пересекающиеся или касающиеся интервалы объединяются.
/// Например, <c>2026-01-01..2026-01-03</c> и <c>2026-01-03..2026-01-05</c> становятся одним интервалом
/// <c>2026-01-01..2026-01-05</c>, потому что они касаются.
/// </para>
/// <para>
/// Бинарный поиск используется для локальных запросов: проверки конкретной даты или пересечения.
/// Методы, строящие новую коллекцию, результаты операций поиска промежутков и методы, возвращающие последовательности интервалов,
/// имеют линейную сложность по количеству участвующих диапазонов или найденных результатов.
/// </para>
/// <para>
/// Внутреннее хранение использует два буфера: отсортированные объединённые интервалы и нормализованные необъединённые пары.
/// Производные коллекции создаются без лишней пересортировки объединённого буфера.
/// </para>
/// </remarks>
[DebuggerDisplay("DateIntervalCollection: Count = {Count}, Range: {MinStart} - {MaxEnd}")]
public sealed class DateIntervalCollection : IEnumerable<(DateTime Start, DateTime End)>
{
    // 2000-01-01 — абсолютная точка отсчёта.
    // В выделенных 32 битах 4.29 миллиарда дней означают до 11.8 миллиона лет.
    private static readonly DateTime AbsoluteMinDate = new(2000, 1, 1);

    // Локальное "сегодня", от которого строится 64-дневная битовая маска.
    // Фиксируется в момент создания, чтобы дальнейшие вызовы были консистентны
    // даже если TimeProvider возвращает разные значения.
    private readonly DateTime _baseDate;

    // Вычисляется на этапе построения (O(1)),
    // потому что внутри работа ведется с интервалами в формате ulong,
    // а не в осмысленных типах
    private readonly DateTime? _maxEnd;

    // Вычисляется один раз на этапе построения (O(N))
    private readonly TimeSpan _totalDuration;

    // Битовая маска покрытия 64 дней, начиная с _baseDate,
    // для быстрой отсечки запросов без обращения к интервалам
    private readonly ulong _global64DayMask;

    // Массив интервалов в формате ulong в исходном виде без объединения,
    // отсортированный по дате начала.
    private readonly ulong[] _packedIntervals;

    // Отсортированный массив интервалов в формате ulong, объединенных друг с другом.
    // Освобождает от необходимости полного прохода по интервалам для вычислений.
    private readonly ulong[] _mergedIntervals;

    /// <summary>
    /// Создает коллекцию интервалов, автоматически объединяя пересекающиеся и касающиеся даты.
    /// </summary>
    /// <remarks>
    /// Сложность создания - O(N log N).
    /// </remarks>
    /// <example>
    /// <code><![CDATA[
    /// var timeProvider = new FakeTimeProvider(new DateTimeOffset(2025, 1, 1, 0, 0, 0, TimeSpan.Zero));
    /// var intervals = new[]
    /// {
    ///     (Start: new DateTime(2025, 1, 1), End: new DateTime(2025, 1, 3)),
    ///     (Start: new DateTime(2025, 1, 2), End: new DateTime(2025, 1, 5)),
    ///     (Start: new DateTime(2025, 1, 8), End: new DateTime(2025, 1, 10))
    /// };
    /// 
    /// var collection = new DateIntervalCollection(intervals, timeProvider);
    /// Console.WriteLine(collection.Count); // Вывод: 2
    /// 
    /// foreach (var (start, end) in collection)
    /// {
    ///     Console.WriteLine($"{start:yyyy-MM-dd} - {end:yyyy-MM-dd}");
    /// }
    /// 
    /// // Проверка покрытия даты.
    /// var wednesday = new DateTime(2025, 1, 1);
    /// var nextWeek = collection.GetNextUncoveredDate(wednesday);
    /// Console.WriteLine(nextWeek.ToString("yyyy-MM-dd")); // Вывод: 2025-01-05
    /// ]]></code>
    /// </example>
    /// <param name="intervals">Последовательность интервалов "старт-конец".</param>
    /// <param name="timeProvider">Провайдер времени. По умолчанию используется системный провайдер.</param>
    /// <exception cref="ArgumentNullException"><paramref name="intervals"/> имеет значение <c>null</c>.</exception>
    /// <exception cref="ArgumentException">Дата начала позже даты окончания.</exception>
    public DateIntervalCollection(
        IEnumerable<(DateTime Start, DateTime End)> intervals,
        TimeProvider? timeProvider = null)
    {
        // A null sequence throws here, before the clock is read or any buffer is allocated.
        ArgumentNullException.ThrowIfNull(intervals);

        // Local "today" is read once and kept, so every later mask check on this instance uses the
        // same zero day even if the provider's clock moves on. Derived collections reuse this date
        // and do not read the clock again.
        _baseDate = (timeProvider ?? TimeProvider.System).GetLocalNow().DateTime.Date;

        var packed = new List<ulong>();

        // validate
        foreach (var (start, end) in intervals)
        {
            // Only the date parts are compared, so 10:00 to 09:00 on the same day passes and
            // becomes an empty interval. Such a zero-length pair is kept in the unmerged buffer
            // but dropped during merging.
            if (start.Date > end.Date)
                throw new ArgumentException("Дата начала не может быть позже даты окончания.");

            // PackInterval also rejects a start before 2000-01-01, so one bad pair makes the whole
            // constructor throw.
            packed.Add(PackInterval(start, end));
        }

        // Sorting the packed values orders intervals by start date, then by length. This is
        // because the start offset occupies the high 32 bits. The merge pass relies on this order.
        packed.Sort();

        _packedIntervals = packed.ToArray();
        // The unmerged buffer stays as given, including duplicates and empty pairs. Only this
        // merged copy is used by the queries.
        _mergedIntervals = MergePackedIntervals(_packedIntervals);
        _maxEnd = CalculateMaxEnd(_mergedIntervals);
        _totalDuration = CalculateTotalDuration(_mergedIntervals);
            // The mask is built from the merged intervals and the fixed _baseDate. It only says
            // which of the 64 days from base date are covered.
            _global64DayMask = CreateGlobalMask(_mergedIntervals, _baseDate);
    }

    /// <summary>
    /// Создает производную коллекцию из уже отсортированных и объединённых интервалов.
    /// </summary>
    /// <remarks>
    /// Используется операциями над коллекциями для избежания повторной сортировки.
    /// Валидация не выполняется, так как данные гарантированно корректны.
    /// </remarks>
    private DateIntervalCollection(ulong[] mergedIntervals, DateTime baseDate)
    {
        // Ключевая особенность: производная коллекция использует ТО ЖЕ baseDate
        _baseDate = baseDate;
        // Derived instances share one array for both buffers, so UnmergedCount equals Count for
        // them. This sharing works only because neither array is ever written after construction.
        _packedIntervals = mergedIntervals;  // У производной коллекции те же массивы
        _mergedIntervals = mergedIntervals;
        _maxEnd = CalculateMaxEnd(mergedIntervals);
        _totalDuration = CalculateTotalDuration(mergedIntervals);
        // A derived collection keeps the parent's base date, so mask bits mean the same days in
        // both. For example, a Clip result created a week later still has bit 0 on the original
        // "today".
        _global64DayMask = CreateGlobalMask(mergedIntervals, baseDate);
    }

    /// <summary>
    /// Количество непересекающихся интервалов после объединения.
    /// </summary>
    public int Count => _mergedIntervals.Length;

    /// <summary>
    /// Количество нормализованных интервалов без объединения.
    /// </summary>
    /// <remarks>
    /// Полезно, когда клиенту нужно сохранить раздельные строки расписания вместо производного объединения.
    /// </remarks>
    public int UnmergedCount => _packedIntervals.Length;

    /// <summary>
    /// Признак пустой коллекции.
    /// </summary>
    public bool IsEmpty => Count == 0;

    /// <summary>
    /// Первая дата покрытия в коллекции или <c>null</c> для пустой коллекции. 
    /// </summary>
    /// <remarks>
    /// Вычисляется за O(1).
    /// </remarks>
    public DateTime? MinStart => IsEmpty ? null : UnpackInterval(_mergedIntervals[0]).Start;

    /// <summary>
    /// Возвращает дату окончания последнего интервала или <c>null</c>, если коллекция пустая.
    /// Все интервалы фиксированные, поэтому максимальное значение сохраняется на этапе создания,
    /// чтобы не перебирать весь список интервалов заново.
    /// </summary>
    /// <remarks>
    /// Эквивалентно последнему элементу в отсортированной коллекции,
    /// но вычисляется за O(1) без прохода по интервалам.
    /// </remarks>
    public DateTime? MaxEnd => _maxEnd;

    /// <summary>
    /// Суммарная длина объединённых интервалов дат.
    /// </summary>
    /// <remarks>
    /// Вычисляется предварительно на этапе создания.
    /// </remarks>
    public TimeSpan TotalDuration => _totalDuration;

    /// <summary>
    /// Суммарное количество целых дней в покрытом диапазоне для текущих интервалов.
    /// </summary>
    public int TotalDays => (int)_totalDuration.TotalDays;

    /// <summary>
    /// Возвращает интервал, содержащий указанную дату.
    /// </summary>
    /// <param name="point">Проверяемая дата.</param>
    /// <returns>Интервал, если дата входит в коллекцию; иначе <c>null</c>.</returns>
    /// <remarks>
    /// Использует бинарный поиск O(log N) вместо линейного перебора интервалов.
    /// Коллекция гарантированно непересекающаяся,
    /// поэтому несколько интервалов одновременно содержать точку не могут.
    /// </remarks>
    public (DateTime Start, DateTime End)? GetContainingInterval(DateTime point)
    {
        // Times are stripped so that 15:00 on the last day is compared as that day. Because End is
        // exclusive, a point equal to an interval's End is not contained.
        point = point.Date; // Время не учитывается

        // The first interval whose End is greater than the point is the only one that can contain
        // it, since merged intervals do not overlap.
        var position = FindFirstIntervalEndingAfter(_mergedIntervals, point);
        if (position >= _mergedIntervals.Length)
            return null;

        var interval = UnpackInterval(_mergedIntervals[position]);
        // If that interval starts after the point, the point falls in a gap before it and null is
        // returned.
        return interval.Start <= point ? interval : null;
    }

    /// <summary>
    /// Возвращает ближайший интервал, который заканчивается после указанной даты.
    /// </summary>
    public (DateTime Start, DateTime End)? GetNextInterval(DateTime from)
    {
        // Intervals ending on exactly this date are skipped, because End is exclusive.
        from = from.Date;

        var position = FindFirstIntervalEndingAfter(_mergedIntervals, from);

        return position < _mergedIntervals.Length
            ? UnpackInterval(_mergedIntervals[position])
            : null;
    }

    /// <summary>
    /// Возвращает ближайшую дату, не покрытую коллекцией, начиная с указанной.
    /// </summary>
    /// <param name="from">Контрольная дата для вычислений; время не учитывается.</param>
    /// <returns>
    /// Если проверяемая дата содержится в коллекции, то возвращается дата окончания содержащего интервала.
    /// Если переданная дата в коллекции не содержится, то возвращается исходная дата.
    /// </returns>
    public DateTime GetNextUncoveredDate(DateTime from)
    {
        from = from.Date;
        var coveredInterval = GetContainingInterval(from);
        // The End of a merged interval is never covered, since touching intervals were joined. So
        // it is the first uncovered day after the point.
        return coveredInterval?.End ?? from;
    }

    /// <summary>
    /// Возвращает ближайшую покрытую дату при поиске от переданной даты.
    /// </summary>
    public DateTime? GetNextCoveredDate(DateTime from)
    {
        from = from.Date;
        var interval = GetNextInterval(from);

        // When the next interval already contains from, from itself is the answer. Otherwise the
        // answer is that interval's start.
        return interval is null
            ? null
            : interval.Value.Start <= from
                ? from
                : interval.Value.Start;
    }

    /// <summary>
    /// Проверяет, существует ли хотя бы один интервал, полностью или частично попадающий в заданный период.
    /// </summary>
    /// <param name="targetStart">Дата старта проверяемого диапазона.</param>
    /// <param name="targetEnd">Дата окончания проверяемого диапазона.</param>
    /// <returns>Значение <c>true</c>, если существует хотя бы одна дата, покрытая как коллекцией, так и targetStart-targetEnd.</returns>
    /// <example>
    /// <code><![CDATA[
    /// var intervals = new[]
    /// {
    ///     (Start: new DateTime(2025, 1, 1), End: new DateTime(2025, 1, 5)),
    ///     (Start: new DateTime(2025, 1, 10), End: new DateTime(2025, 1, 15))
    /// };
    /// var collection = new DateIntervalCollection(intervals);
    /// 
    /// var overlaps = collection.HasOverlap(new DateTime(2025, 1, 3), new DateTime(2025, 1, 12));
    /// // Результат: true (существует общий период 03.01-05.01 и 10.01-12.01).
    /// ]]></code>
    /// </example>
    public bool HasOverlap(in DateTime targetStart, in DateTime targetEnd)
    {
        // An empty or reversed target range is treated as having no overlap rather than throwing.
        // The check compares full DateTime values, not dates, so times still matter here.
        if (targetStart >= targetEnd || IsEmpty)
            return false;

        // Offsets can be negative or above 63. The mask helper is expected to treat days outside
        // the 64-day window as unknown, not as uncovered.
        var dayOffsetStart = (targetStart.Date - _baseDate).Days;
        var dayOffsetEnd = (targetEnd.Date - _baseDate).Days;

        // The mask is only a quick exit. A false result here still needs the binary search below.
        if (IntervalCollectionExtensions.IsRangeUncoveredByMask(dayOffsetStart, dayOffsetEnd, _global64DayMask))
            return false;
        
        var position = FindFirstIntervalEndingAfter(_mergedIntervals, targetStart);

        // The first interval ending after targetStart is the only candidate that can start before
        // targetEnd and still reach the range.
        return position < _mergedIntervals.Length &&
               UnpackInterval(_mergedIntervals[position]).Start < targetEnd;
    }

    /// <summary>
    /// Проверяет, покрывает ли коллекция каждую дату заданного диапазона.
    /// </summary>
    public bool IsCovered(in DateTime targetStart, in DateTime targetEnd)
    {
        // An empty range is covered trivially, even on an empty collection. This is the reverse of
        // HasOverlap's choice for the same input.
        if (targetStart >= targetEnd)
            return true;

        if (IsEmpty)
            return false;

        var dayOffsetStart = (targetStart.Date - _baseDate).Days;
        var dayOffsetEnd = (targetEnd.Date - _baseDate).Days;

        if (IntervalCollectionExtensions.IsRangeUncoveredByMask(dayOffsetStart, dayOffsetEnd, _global64DayMask))
            return false;

        var position = FindFirstIntervalEndingAfter(_mergedIntervals, targetStart);

        if (position >= _mergedIntervals.Length) 
            return false;

        var interval = UnpackInterval(_mergedIntervals[position]);

        // Merged intervals never touch, so full coverage requires one single interval that spans
        // the whole range. With [1..5) and [5..9) stored as [1..9), a query of 2..8 is covered.
        return interval.Start <= targetStart && interval.End >= targetEnd;
    }

    /// <summary>
    /// Возвращает интервалы коллекции, пересекающиеся с диапазоном дат.
    /// </summary>
    /// <param name="targetStart">Начало проверяемого диапазона.</param>
    /// <param name="targetEnd">Конец проверяемого диапазона.</param>
    /// <returns>Последовательность фактических объединённых границ интервалов.</returns>
    /// <example>
    /// <code><![CDATA[
    /// var intervals = new[]
    /// {
    ///     (Start: new DateTime(2025, 1, 1), End: new DateTime(2025, 1, 5)),
    ///     (Start: new DateTime(2025, 1, 10), End: new DateTime(2025, 1, 20)),
    ///     (Start: new DateTime(2025, 1, 25), End: new DateTime(2025, 1, 30))
    /// };
    /// var collection = new DateIntervalCollection(intervals);
    /// 
    /// // Ищем все интервалы, пересекающие период с 8 по 22 января.
    /// var overlapping = collection.GetOverlappingIntervals(new DateTime(2025, 1, 8), new DateTime(2025, 1, 22));
    /// 
    /// foreach(var interval in overlapping)
    /// {
    ///     Console.WriteLine($"{interval.Start:yyyy-MM-dd} - {interval.End:yyyy-MM-dd}");
    /// }
    /// // Вывод:
    /// // 2025-01-10 - 2025-01-20
    /// ]]></code>
    /// </example>
    /// <remarks>Использует бинарный поиск O(log N) для поиска первого перекрывающегося интервала.</remarks>
    public IEnumerable<(DateTime Start, DateTime End)> GetOverlappingIntervals(DateTime targetStart, DateTime targetEnd)
    {
        // Unlike GetGaps, this method does no range validation. A reversed range returns nothing,
        // because of the Start >= targetEnd exit.
        var dayOffsetStart = (targetStart.Date - _baseDate).Days;
        var dayOffsetEnd = (targetEnd.Date - _baseDate).Days;

        if (IntervalCollectionExtensions.IsRangeUncoveredByMask(dayOffsetStart, dayOffsetEnd, _global64DayMask))
            yield break;

        // Бинарный поиск первого интервала с End > TargetStart
        var startIndex = FindFirstIntervalEndingAfter(_mergedIntervals, targetStart);

        // Итерация с early exit: как только current.Start >= targetEnd, прерываем
        for (var i = startIndex; i < _mergedIntervals.Length; i++)
        {
            var current = UnpackInterval(_mergedIntervals[i]);

            // Intervals are sorted by start, so once one starts at or after targetEnd, none of the
            // later ones can overlap.
            if (current.Start >= targetEnd)
                yield break;

            yield return current;
        }
    }

    /// <summary>
    /// Возвращает периоды, не покрытые коллекцией внутри заданного диапазона.
    /// </summary>
    /// <param name="searchStart">Начало поиска.</param>
    /// <param name="searchEnd">Конец поиска. Должен быть строго больше <paramref name="searchStart"/>.</param>
    /// <returns>Последовательность свободных периодов в порядке возрастания.</returns>
    /// <exception cref="ArgumentException">Дата начала больше или равна дате окончания.</exception>
    /// <example>
    /// <code><![CDATA[
    /// var intervals = new[]
    /// {
    ///     (Start: new DateTime(2025, 1, 5), End: new DateTime(2025, 1, 12)),
    ///     (Start: new DateTime(2025, 1, 16), End: new DateTime(2025, 1, 17))
    /// };
    /// var collection = new DateIntervalCollection(intervals);
    /// 
    /// // Находим свободные даты в период с 1 по 25 января.
    /// var gaps = collection.GetGaps(new DateTime(2025, 1, 1), new DateTime(2025, 1, 25));
    /// 
    /// foreach (var gap in gaps)
    /// {
    ///     Console.WriteLine($"{gap.Start:yyyy-MM-dd} - {gap.End:yyyy-MM-dd}");
    /// }
    /// // Вывод:
    /// // 2025-01-01 - 2025-01-05  (свободно до начала первого интервала)
    /// // 2025-01-12 - 2025-01-16  (свободно между первым и вторым интервалами)
    /// // 2025-01-17 - 2025-01-25  (свободно после второго интервала до конца периода поиска)
    /// ]]></code>
    /// </example>
    public IEnumerable<(DateTime Start, DateTime End)> GetGaps(DateTime searchStart, DateTime searchEnd) =>
        GetGaps(searchStart, searchEnd, 0);

    /// <summary>
    /// Возвращает свободные периоды, длительность которых не меньше заданного количества дней.
    /// </summary>
    /// <param name="searchStart">Начало поиска.</param>
    /// <param name="searchEnd">Конец поиска. Должен быть строго больше <paramref name="searchStart"/>.</param>
    /// <param name="minimumDays">Минимальная длительность свободного периода в днях. Должна быть неотрицательной.</param>
    /// <returns>Последовательность свободных периодов в порядке возрастания.</returns>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="minimumDays"/> отрицательный.</exception>
    /// <exception cref="ArgumentException">Дата начала больше или равна дате окончания.</exception>
    /// <example>
    /// <code><![CDATA[
    /// var intervals = new[]
    /// {
    ///     (Start: new DateTime(2025, 1, 5), End: new DateTime(2025, 1, 12)),  // 7 дней
    ///     (Start: new DateTime(2025, 1, 16), End: new DateTime(2025, 1, 17))  // 1 день
    /// };
    /// var collection = new DateIntervalCollection(intervals);
    /// 
    /// // Все свободные даты от 1.01 до 25.01.
    /// var allGaps = collection.GetGaps(new DateTime(2025, 1, 1), new DateTime(2025, 1, 25));
    /// // На выходе:
    /// // 1.01 – 5.01 (4 дня),
    /// // 12.01 – 16.01 (4 дня),
    /// // 17.01 – 25.01 (8 дней)
    /// 
    /// // Только свободные периоды длительностью не меньше 5 дней.
    /// var largeGaps = collection.GetGaps(new DateTime(2025, 1, 1), new DateTime(2025, 1, 25), 5);
    /// 
    /// // На выходе:
    /// // 17.01 – 25.01 (8 дней)
    /// ]]></code>
    /// </example>
    public IEnumerable<(DateTime Start, DateTime End)> GetGaps(
        DateTime searchStart,
        DateTime searchEnd,
        int minimumDays)
    {
        searchStart = searchStart.Date;
        searchEnd = searchEnd.Date;
        // Both checks run only when enumeration begins, because this is an iterator. They do not
        // run at call time.
        ValidateSearchRange(searchStart, searchEnd);
        ArgumentOutOfRangeException.ThrowIfNegative(minimumDays);

        var startOffset = (searchStart.Date - _baseDate).Days;
        var endOffset = (searchEnd.Date - _baseDate).Days;

        // If the mask proves the whole range is free, the search range itself is the only gap and
        // the interval loop is skipped.
        if (IntervalCollectionExtensions.IsRangeUncoveredByMask(startOffset, endOffset, _global64DayMask))
        {
            // Gap length uses whole days, so minimumDays 0 lets any non-empty gap through.
            if ((searchEnd - searchStart).Days >= minimumDays)
                yield return (searchStart, searchEnd);

            yield break;
        }

        var currentStart = searchStart;

        foreach (var packed in _mergedIntervals)
        {
            var (start, end) = UnpackInterval(packed);

            // This skips intervals that finish before the cursor. It is a linear scan, not a
            // binary search.
            if (end <= currentStart)
                continue;

            if (start >= searchEnd)
                break;

            // A gap is emitted only when the interval starts strictly after the cursor. Touching
            // intervals therefore never produce zero-length gaps.
            if (start > currentStart && (start - currentStart).Days >= minimumDays)
                yield return (currentStart, start);

            // The cursor moves to the interval end, which may run past searchEnd. The final check
            // below then yields nothing.
            if (end > currentStart)
                currentStart = end;
        }

        // The tail from the last covered date to searchEnd. For example, coverage up to 17.01 with
        // searchEnd 25.01 gives an 8-day gap.
        if (currentStart < searchEnd && (searchEnd - currentStart).Days >= minimumDays)
            yield return (currentStart, searchEnd);
    }

    /// <summary>
    /// Находит самое раннее свободное окно без чрезмерного перебора.
    /// Использует ленивое перечисление промежутков и останавливается на первом подходящем.
    /// </summary>
    /// <param name="searchStart">Начало поиска.</param>
    /// <param name="searchEnd">Конец поиска. Должен быть строго больше <paramref name="searchStart"/>.</param>
    /// <param name="minimumDays">Минимальная длительность свободного периода в днях. Должна быть положительной.</param>
    /// <param name="gap">Результирующий свободный промежуток.</param>
    /// <returns><c>true</c> если найден свободный промежуток с заданной длительностью; иначе <c>false</c>.</returns>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="minimumDays"/> неположительный.</exception>
    /// <exception cref="ArgumentException">Дата начала больше или равна дате окончания.</exception>
    /// <example>
    /// <code><![CDATA[
    /// var intervals = new[]
    /// {
    ///     (Start: new DateTime(2025, 1, 5), End: new DateTime(2025, 1, 12)),  // 7 дней
    ///     (Start: new DateTime(2025, 1, 16), End: new DateTime(2025, 1, 17))  // 1 день
    /// };
    /// var collection = new DateIntervalCollection(intervals);
    /// 
    /// // Самое раннее свободное окно не короче 5 дней в период с 1.01 по 31.01.
    /// bool found = collection.TryFindEarliestGap(
    ///     new DateTime(2025, 1, 1),
    ///     new DateTime(2025, 1, 31),
    ///     5,
    ///     out var gap);
    /// 
    /// if (found)
    /// {
    ///     Console.WriteLine($"Найдено свободное окно с {gap.Start:d} по {gap.End:d} (в течение {(gap.End - gap.Start).Days} дней)"); 
    /// }
    /// // Вывод: с 17.01 по 31.01 (14 дней)
    /// ]]></code>
    /// </example>
    public bool TryFindEarliestGap(
        DateTime searchStart,
        DateTime searchEnd,
        int minimumDays,
        out (DateTime Start, DateTime End) gap)
    {
        // Zero is rejected here, although GetGaps itself accepts it. This is why
        // TryFindEarliestSlot with durationDays 0 throws.
        ArgumentOutOfRangeException.ThrowIfLessThanOrEqual(minimumDays, 0);

        // GetGaps is lazy, so only gaps up to the first match are computed.
        foreach (var candidate in GetGaps(searchStart, searchEnd, minimumDays))
        {
            gap = candidate;
            return true;
        }

        gap = default;
        return false;
    }

    /// <summary>
    /// Находит самый ранний свободный слот определенной длительности.
    /// </summary>
    /// <param name="searchStart">Начало поиска.</param>
    /// <param name="searchEnd">Конец поиска. Должен быть строго больше <paramref name="searchStart"/>.</param>
    /// <param name="durationDays">Длительность слота в днях.</param>
    /// <param name="slot">Результирующий свободный слот.</param>
    /// <returns><c>true</c> если слот найден; иначе <c>false</c>.</returns>
    /// <example>
    /// <code><![CDATA[
    /// var intervals = new[]
    /// {
    ///     (Start: new DateTime(2025, 1, 5), End: new DateTime(2025, 1, 12)),
    ///     (Start: new DateTime(2025, 1, 16), End: new DateTime(2025, 1, 17))
    /// };
    /// var collection = new DateIntervalCollection(intervals);
    /// 
    /// // Находим самый ранний свободный 3-дневный слот в период с 1.01 по 31.01.
    /// bool found = collection.TryFindEarliestSlot(
    ///     new DateTime(2025, 1, 1),
    ///     new DateTime(2025, 1, 31),
    ///     3,
    ///     out var slot);
    /// 
    /// if (found)
    /// {
    ///     Console.WriteLine($"Слот: {slot.Start:yyyy-MM-dd} - {slot.End:yyyy-MM-dd}");
    /// }
    /// // Вывод: 2025-01-01 - 2025-01-04
    /// ]]></code>
    /// </example>
    public bool TryFindEarliestSlot(
        DateTime searchStart,
        DateTime searchEnd,
        int durationDays,
        out (DateTime Start, DateTime End) slot)
    {
        if (!TryFindEarliestGap(searchStart, searchEnd, durationDays, out var gap))
        {
            slot = default;
            return false;
        }

        // The slot is taken from the start of the earliest gap that is long enough. For example,
        // gap 1.01–5.01 with 3 days gives 1.01–4.01.
        slot = (gap.Start, gap.Start.AddDays(durationDays));
        return true;
    }

    /// <summary>
    /// Ограничивает коллекцию переданным диапазоном.
    /// </summary>
    public DateIntervalCollection Clip(DateTime rangeStart, DateTime rangeEnd)
    {
        // This throws when rangeStart is on or after rangeEnd, or when rangeStart is before
        // 2000-01-01.
        var range = CreatePackedRange(rangeStart, rangeEnd);
        // A one-element array acts as a sorted merged list, so the general two-pointer
        // intersection can be reused.
        var result = IntersectPacked(_mergedIntervals, range);

        return CreateDerived(result);
    }

    public DateIntervalCollection Union(DateIntervalCollection other)
    {
        ArgumentNullException.ThrowIfNull(other);
        // Both inputs are already merged and sorted. The union merges them in linear time and then
        // joins overlapping or touching results.
        var result = UnionPacked(_mergedIntervals, other._mergedIntervals);

        return CreateDerived(result);
    }

    public DateIntervalCollection Intersect(DateIntervalCollection other)
    {
        ArgumentNullException.ThrowIfNull(other);
        // The intersection of two merged lists cannot produce overlapping pieces. The result
        // therefore goes straight into a derived collection without re-merging.
        var result = IntersectPacked(_mergedIntervals, other._mergedIntervals);

        return CreateDerived(result);
    }

    public DateIntervalCollection Except(DateIntervalCollection other)
    {
        ArgumentNullException.ThrowIfNull(other);
        // Pieces cut from different source intervals stay separate, because the source intervals
        // never touched.
        var result = ExceptPacked(_mergedIntervals, other._mergedIntervals);

        return CreateDerived(result);
    }

    /// <summary>
    /// Возвращает интервалы текущей коллекции, которые не пересекаются с <paramref name="other"/>.
    /// </summary>
    /// <exception cref="ArgumentNullException"><paramref name="other"/> имеет значение <c>null</c>.</exception>
    public IEnumerable<(DateTime Start, DateTime End)> GetDisjointIntervals(DateIntervalCollection other)
    {
        ArgumentNullException.ThrowIfNull(other);

        // Whole merged intervals are returned unchanged. Any partial overlap with other excludes
        // the entire interval instead of trimming it.
        foreach (var packed in GetPackedIntervalsNotOverlapping(_mergedIntervals, other._mergedIntervals))
        {
            yield return UnpackInterval(packed);
        }
    }

    /// <summary>
    /// Возвращает необъединённые интервалы текущей коллекции, которые не пересекаются с <paramref name="other"/>.
    /// </summary>
    /// <exception cref="ArgumentNullException"><paramref name="other"/> имеет значение <c>null</c>.</exception>
    public IEnumerable<(DateTime Start, DateTime End)> GetUnmergedDisjointIntervals(DateIntervalCollection other)
    {
        ArgumentNullException.ThrowIfNull(other);

        // This works on the unmerged buffer, which is sorted by start, against other's merged
        // intervals. For a derived collection, the unmerged buffer is the merged one.
        foreach (var packed in GetPackedIntervalsNotOverlapping(_packedIntervals, other._mergedIntervals))
        {
            yield return UnpackInterval(packed);
        }
    }

    public DateIntervalCollection SymmetricDifference(DateIntervalCollection other)
    {
        ArgumentNullException.ThrowIfNull(other);
        // Each side is subtracted separately and then unioned. Pieces from the two sides can touch
        // and are joined by that union.
        var left = ExceptPacked(_mergedIntervals, other._mergedIntervals);
        var right = ExceptPacked(other._mergedIntervals, _mergedIntervals);

        var result = UnionPacked(left, right);

        return CreateDerived(result);
    }

    /// <summary>
    /// Возвращает даты входного диапазона, которые не попадают в текущую коллекцию.
    /// </summary>
    /// <example>
    /// <code><![CDATA[
    /// var intervals = new[]
    /// {
    ///     (Start: new DateTime(2025, 1, 5), End: new DateTime(2025, 1, 12)),
    ///     (Start: new DateTime(2025, 1, 16), End: new DateTime(2025, 1, 17))
    /// };
    /// var collection = new DateIntervalCollection(intervals);
    /// 
    /// // Находим все даты, НЕ покрытые ни одним интервалом в период с 1.01 по 25.01.
    /// var complement = collection.Complement(new DateTime(2025, 1, 1), new DateTime(2025, 1, 25));
    /// 
    /// Console.WriteLine(complement.Count);
    /// // Вывод: 3
    /// // Периоды: 2025-01-01 - 2025-01-05, 2025-01-12 - 2025-01-16, 2025-01-17 - 2025-01-25.
    /// ]]></code>
    /// </example>
    public DateIntervalCollection Complement(DateTime rangeStart, DateTime rangeEnd)
    {
        var region = CreatePackedRange(rangeStart, rangeEnd);
        // Subtracting the collection from the range gives the uncovered days. A one-day range with
        // nothing covering it returns that single day.
        var result = ExceptPacked(region, _mergedIntervals);

        return CreateDerived(result);
    }

    /// <summary>
    /// Расширяет каждый интервал на указанное количество дней. Удобно для календарей в формате: "три дня до события,
    /// само событие и три дня после него". Близкие интервалы после расширения могут объединиться.
    /// </summary>
    /// <remarks>
    /// Исходная коллекция не изменяется. После расширения пересекающиеся или касающиеся интервалы объединяются.
    /// </remarks>
    /// <example>
    /// <code><![CDATA[
    /// var intervals = new[]
    /// {
    ///     (Start: new DateTime(2025, 1, 15), End: new DateTime(2025, 1, 20)),
    ///     (Start: new DateTime(2025, 1, 5), End: new DateTime(2025, 1, 8))
    /// };
    /// var original = new DateIntervalCollection(intervals);
    /// 
    /// // Расширяем интервалы на 3 дня в каждую сторону.
    /// var expanded = original.Expand(daysBefore: 3, daysAfter: 3);
    /// // На выходе:
    /// // "Было": 2025-01-05 - 2025-01-08, 2025-01-15 - 2025-01-20.
    /// // "Стало": 2025-01-02 - 2025-01-11, 2025-01-12 - 2025-01-23.
    /// 
    /// // При расширении интервалы объединяются и выстраиваются в строгом порядке
    /// var intervals2025 = new[]
    /// {
    ///     (Start: new DateTime(2025, 1, 5), End: new DateTime(2025, 1, 8)),
    ///     (Start: new DateTime(2025, 1, 9), End: new DateTime(2025, 1, 10))
    /// };
    /// var intervals2026 = new[]
    /// {
    ///     (Start: new DateTime(2026, 1, 16), End: new DateTime(2026, 1, 20)),
    ///     (Start: new DateTime(2026, 1, 14), End: new DateTime(2026, 1, 17))
    /// };
    /// var original2 = new DateIntervalCollection([..intervals2026, ..intervals2025]);
    /// var expanded2 = original2.Expand(daysBefore: 3, daysAfter: 3);
    /// // На выходе:
    /// // "Было": 2026-01-16 - 2026-01-20, 2026-01-14 - 2026-01-17, 2025-01-09 - 2025-01-10, 2025-01-05 - 2025-01-08.
    /// // "Стало": 2025-01-02 - 2025-01-13, 2026-01-11 - 2026-01-23
    /// ]]></code>
    /// </example>
    public DateIntervalCollection Expand(int daysBefore, int daysAfter)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(daysBefore);
        ArgumentOutOfRangeException.ThrowIfNegative(daysAfter);

        var expanded = new ulong[_mergedIntervals.Length];

        for (var i = 0; i < _mergedIntervals.Length; i++)
        {
            var (start, end) = UnpackInterval(_mergedIntervals[i]);
            // AddDays(-daysBefore) can move a start earlier than 2000-01-01, in which case
            // PackInterval throws.
            expanded[i] = PackInterval(start.AddDays(-daysBefore), end.AddDays(daysAfter));
        }

        // Expanding every interval by the same amount keeps them sorted by start, so no re-sort is
        // needed before merging. The example intervals 5–8 and 15–20 become 2–11 and 12–23.
        var result = MergePackedIntervals(expanded);

        return CreateDerived(result);
    }

    /// <summary>
    /// Объединяет интервалы, между которыми не больше указанного количества дней.
    /// 0 - объединяются только касающиеся интервалы, N - интервалы с промежутком до N дней.
    /// </summary>
    /// <example>
    /// <code><![CDATA[
    /// var intervals = new[]
    /// {
    ///     (Start: new DateTime(2025, 1, 5), End: new DateTime(2025, 1, 10)),
    ///     (Start: new DateTime(2025, 1, 13), End: new DateTime(2025, 1, 18)),
    ///     (Start: new DateTime(2025, 1, 20), End: new DateTime(2025, 1, 25)),
    ///     (Start: new DateTime(2025, 1, 30), End: new DateTime(2025, 2, 2))
    /// };
    /// var original = new DateIntervalCollection(intervals);
    /// 
    /// // Промежуток между 1-м и 2-м:                         3 дня
    /// // Промежуток между 2-м и 3-м:                         2 дня
    /// // Промежуток между 3-м и 4-м:                         5 дней
    /// var merged = original.MergeWithinGap(0);
    /// // Результат:                                         2025-01-05 - 2025-01-10, 2025-01-13 - 2025-01-18, 2025-01-20 - 2025-01-25, 2025-01-30 - 2025-02-02.
    /// 
    /// var merged2 = original.MergeWithinGap(2);
    /// // Результат:                                         2025-01-05 - 2025-01-10, 2025-01-13 - 2025-01-25, 2025-01-30 - 2025-02-02.
    /// 
    /// var merged3 = original.MergeWithinGap(3);
    /// // Результат:                                         2025-01-05 - 2025-01-25, 2025-01-30 - 2025-02-02.
    /// ]]></code>
    /// </example>
    public DateIntervalCollection MergeWithinGap(int maximumGapDays)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(maximumGapDays);

        // Gap is measured as next start minus current end. For example, 18.01 to 20.01 is 2 days,
        // so it merges when maximumGapDays is at least 2.
        var result = MergePackedIntervals(_mergedIntervals, maximumGapDays);
        return CreateDerived(result);
    }

    /// <summary>
    /// Возвращает суммарное фактическое покрытие за указанный диапазон: одинаковые даты,
    /// покрытые различными исходными интервалами, считаются один раз.
    /// </summary>
    /// <remarks>
    /// Время у границ диапазона не учитывается.
    /// Сложность O(log N + M), где M - количество пересекающихся интервалов.
    /// </remarks>
    /// <example>
    /// <code><![CDATA[
    /// var intervals = new[]
    /// {
    ///     (Start: new DateTime(2025, 1, 5, 10, 0, 0), End: new DateTime(2025, 1, 10, 15, 0, 0)),
    ///     (Start: new DateTime(2025, 1, 10, 15, 0, 0), End: new DateTime(2025, 1, 15, 0, 0, 0))
    /// };
    /// var collection = new DateIntervalCollection(intervals);
    /// 
    /// var rangeStart = new DateTime(2025, 1, 1, 0, 0, 0);
    /// var rangeEnd = new DateTime(2025, 1, 20, 23, 59, 59);
    /// 
    /// // Интервалы касаются 10 января и объединяются в 05.01 - 15.01;
    /// // время не учитывается, каждый день считается один раз.
    /// var TotalDurationDays = collection.GetCoveredDuration(rangeStart, rangeEnd);
    /// Console.WriteLine($"Покрыто дней: {TotalDurationDays.Days}"); // Вывод: 10
    /// ]]></code>
    /// </example>
    /// <exception cref="ArgumentException">Дата начала позже даты окончания.</exception>
    public TimeSpan GetCoveredDuration(DateTime rangeStart, DateTime rangeEnd)
    {
        rangeStart = rangeStart.Date;
        rangeEnd = rangeEnd.Date;

        // Equal dates are allowed and return zero. Only a reversed range throws.
        if (rangeStart > rangeEnd)
            throw new ArgumentException("Дата начала не может быть позже даты окончания.");

        if (rangeStart == rangeEnd || IsEmpty)
            return TimeSpan.Zero;

        var totalDuration = TimeSpan.Zero;

        // The search starts at the first interval that ends after rangeStart. This skips earlier
        // intervals in O(log N).
        for (var i = FindFirstIntervalEndingAfter(_mergedIntervals, rangeStart); i < _mergedIntervals.Length; i++)
        {
            var (start, end) = UnpackInterval(_mergedIntervals[i]);

            if (start >= rangeEnd)
                break;

            // Each interval is clamped to the range. An interval running past rangeEnd counts only
            // up to rangeEnd.
            var clampedStart = DateTimeHelper.Max(start, rangeStart);
            var clampedEnd = DateTimeHelper.Min(end, rangeEnd);
            totalDuration += clampedEnd - clampedStart;
        }

        return totalDuration;
    }

    public IEnumerator<(DateTime Start, DateTime End)> GetEnumerator()
    {
        foreach (var packed in _mergedIntervals)
            yield return UnpackInterval(packed);
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Возвращает необъединённые интервалы дат в нормализованном виде.
    /// </summary>
    public IEnumerable<(DateTime Start, DateTime End)> GetUnmergedIntervals()
    {
        foreach (var packed in _packedIntervals)
            yield return UnpackInterval(packed);
    }

    /// <summary>
    /// Упаковывает пару дат в один <see cref="ulong"/>: старшие 32 бита хранят смещение
    /// первой даты от 2000-01-01, младшие 32 бита — длину интервала (в днях).
    /// Сортировка по итоговому <see cref="ulong"/> эквивалентна хронологическому порядку интервалов,
    /// что избавляет от необходимости использовать <c>IComparer</c> или компаратор-делегат.
    /// </summary>
    /// <exception cref="ArgumentException">Дата начала больше даты окончания.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Дата начала раньше 2000-01-01.</exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static ulong PackInterval(DateTime start, DateTime end)
    {
        start = start.Date;
        end = end.Date;

        // Offsets are stored unsigned from 2000-01-01, so an earlier start could not be
        // represented.
        if (start < AbsoluteMinDate)
            throw new ArgumentOutOfRangeException(nameof(start), $"Дата начала не может быть раньше {AbsoluteMinDate:d}.");

        if (start > end)
            throw new ArgumentException("Дата начала не может быть позже даты окончания.");

        var startOffset = (start - AbsoluteMinDate).Days;

        // The value is not xor-ed; the name stays as is. A non-negative int converts to uint
        // without loss.
        var xor = (uint)startOffset;

        var differenceLength = (uint)(end - start).Days;
        // Start in the high bits and length in the low bits. For example, 2000-01-03 to 2000-01-08
        // packs as (2<<32)|5.
        return ((ulong)xor << 32) | differenceLength;
    }

    /// <summary>
    /// Распаковывает значение <see cref="ulong"/>, созданное <see cref="PackInterval"/>,
    /// в пару дат (начало, конец).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static (DateTime Start, DateTime End) UnpackInterval(ulong packed)
    {
        var startOffset = (uint)(packed >> 32);
        var delta = (uint)(packed & 0xFFFFFFFF);
        // AddDays throws if the offset goes past DateTime.MaxValue.
        var start = AbsoluteMinDate.AddDays(startOffset);
        return (start, start.AddDays(delta));
    }

    /// <summary>
    /// Оборачивает результат операции в производную коллекцию.
    /// </summary>
    private DateIntervalCollection CreateDerived(ulong[] mergedIntervals) => new(mergedIntervals, _baseDate);

    /// <summary>
    /// Создает упакованную пару по дате (внутреннее использование классом).
    /// </summary>
    private static ulong[] CreatePackedRange(DateTime start, DateTime end)
    {
        start = start.Date;
        end = end.Date;

        // The range must be non-empty after dropping time. Equal dates throw.
        ValidateSearchRange(start, end);

        var range = PackInterval(start, end);
        return [range];
    }

    /// <summary>
    /// Объединяет диапазоны из упакованных интервалов.
    /// </summary>
    private static ulong[] MergePackedIntervals(ulong[] sortedIntervals)
        => MergePackedIntervals(sortedIntervals, 0);

    private static ulong[] MergePackedIntervals(ulong[] sortedIntervals, int maximumGapDays)
    {
        if (sortedIntervals.Length == 0)
            return [];

        var merged = new List<ulong>(sortedIntervals.Length);
        var found = false;
        // These initial values are never read before found is set. They only satisfy definite
        // assignment.
        var currentStart = DateTime.MinValue;
        var currentEnd = DateTime.MinValue;

        foreach (var packed in sortedIntervals)
        {
            var (start, end) = UnpackInterval(packed);

            // Zero-length intervals are dropped so they cannot create or join merged runs.
            if (start >= end)
                continue;

            if (!found)
            {
                currentStart = start;
                currentEnd = end;
                found = true;
                continue;
            }

            // A negative difference means the intervals overlap, and zero means they touch. Both
            // are within any allowed gap of zero or more.
            if ((start - currentEnd).Days <= maximumGapDays)
            {
                // An interval nested inside the current run must not shrink it, so the end only
                // grows.
                if (end > currentEnd)
                    currentEnd = end;
                continue;
            }

            merged.Add(PackInterval(currentStart, currentEnd));
            currentStart = start;
            currentEnd = end;
        }

        if (found)
            merged.Add(PackInterval(currentStart, currentEnd));

        return merged.ToArray();
    }

    /// <summary>
    /// Возвращает объединение двух коллекций.
    /// </summary>
    private static ulong[] UnionPacked(ulong[] left, ulong[] right)
    {
        // The buffer size is the sum of both inputs. Every slot is filled, because all elements of
        // both arrays are copied.
        var result = new ulong[left.Length + right.Length];

        var leftIndex = 0;
        var rightIndex = 0;
        var index = 0;

        while (leftIndex < left.Length && rightIndex < right.Length)
        {
            // Comparing packed values keeps the result in start order, which the merge requires.
            result[index++] = left[leftIndex] <= right[rightIndex]
                ? left[leftIndex++]
                : right[rightIndex++];
        }

        while (leftIndex < left.Length)
            result[index++] = left[leftIndex++];

        while (rightIndex < right.Length)
            result[index++] = right[rightIndex++];

        return MergePackedIntervals(result);
    }

    /// <summary>
    /// Возвращает пересечение двух коллекций.
    /// </summary>
    private static ulong[] IntersectPacked(ulong[] left, ulong[] right)
    {
        var result = new List<ulong>(Math.Min(left.Length, right.Length));
        var leftIndex = 0;
        var rightIndex = 0;

        while (leftIndex < left.Length && rightIndex < right.Length)
        {
            var leftSegment = UnpackInterval(left[leftIndex]);
            var rightSegment = UnpackInterval(right[rightIndex]);

            var overlapStart = DateTimeHelper.Max(leftSegment.Start, rightSegment.Start);
            var overlapEnd = DateTimeHelper.Min(leftSegment.End, rightSegment.End);

            // Touching pieces give an empty overlap and are not added.
            if (overlapStart < overlapEnd)
                result.Add(PackInterval(overlapStart, overlapEnd));

            // Whichever interval ends first cannot overlap anything further in the other list. On
            // equal ends, the right side advances.
            if (leftSegment.End < rightSegment.End)
                leftIndex++;
            else
                rightIndex++;
        }

        return result.ToArray();
    }

    /// <summary>
    /// Вычитает одну коллекцию из другой.
    /// </summary>
    private static ulong[] ExceptPacked(ulong[] left, ulong[] right)
    {
        if (left.Length == 0)
            return [];
        // Returns a copy so that callers never share the input array.
        if (right.Length == 0)
            return left.ToArray();

        var result = new List<ulong>(left.Length);
        var rightIndex = 0;

        foreach (var packed in left)
        {
            var leftSegment = UnpackInterval(packed);

            // Holes ending at or before this segment's start are also before every later segment,
            // so rightIndex never needs to move back.
            while (rightIndex < right.Length &&
                   UnpackInterval(right[rightIndex]).End <= leftSegment.Start)
            {
                rightIndex++;
            }

            var segmentStart = leftSegment.Start;
            var currentSegment = leftSegment;

            // The loop starts at rightIndex without advancing it. A hole that spans into the next
            // left segment is therefore checked again there.
            for (var i = rightIndex; i < right.Length; i++)
            {
                var hole = UnpackInterval(right[i]);

                if (hole.Start >= currentSegment.End)
                    break;

                // The part of the segment before the hole is kept.
                if (hole.Start > segmentStart)
                    result.Add(PackInterval(segmentStart, hole.Start));

                // When the hole covers the rest of the segment, nothing remains after it. The end
                // marker stops the tail from being added.
                if (hole.End >= currentSegment.End)
                {
                    segmentStart = currentSegment.End;
                    break;
                }

                if (hole.End > segmentStart)
                    segmentStart = hole.End;
            }

            if (segmentStart < currentSegment.End)
                result.Add(PackInterval(segmentStart, currentSegment.End));
        }

        return result.ToArray();
    }

    /// <summary>
    /// Возвращает интервалы <paramref name="source"/>, которые не пересекаются ни с одним интервалом <paramref name="excluded"/>.
    /// Оба массива должны быть отсортированы по началу.
    /// </summary>
    private static IEnumerable<ulong> GetPackedIntervalsNotOverlapping(ulong[] source, ulong[] excluded)
    {
        var excludedIndex = 0;

        foreach (var packed in source)
        {
            var interval = UnpackInterval(packed);

            while (excludedIndex < excluded.Length &&
                   UnpackInterval(excluded[excludedIndex]).End <= interval.Start)
            {
                excludedIndex++;
            }

            // Zero-length source intervals are never counted as overlapping, so they are always
            // returned.
            var hasOverlap = interval.Start < interval.End &&
                             excludedIndex < excluded.Length &&
                             UnpackInterval(excluded[excludedIndex]).Start < interval.End;

            // The packed value is yielded as is, so unmerged rows keep their original bounds.
            if (!hasOverlap)
                yield return packed;
        }
    }

    /// <summary>
    /// Бинарным поиском находит индекс первого интервала, который заканчивается после указанной даты.
    /// Если такого нет, возвращает длину массива.
    /// </summary>
    private static int FindFirstIntervalEndingAfter(ulong[] mergedIntervals, DateTime point)
    {
        var left = 0;
        var right = mergedIntervals.Length;

        while (left < right)
        {
            var mid = left + ((right - left) >> 1);
            // End is exclusive, so an interval ending on the point itself is treated as before it.
            if (UnpackInterval(mergedIntervals[mid]).End <= point)
                left = mid + 1;
            else
                right = mid;
        }

        // This can equal the array length when every interval ends on or before the point.
        return left;
    }

    /// <summary>
    /// Вычисляет последнюю дату объединенной коллекции из отсортированных хранимых данных.
    /// Вычисляется не при каждом обращении, а один раз.
    /// </summary>
    /// <returns>Дата окончания последнего интервала или <c>null</c> для пустой коллекции.</returns>
    private static DateTime? CalculateMaxEnd(ulong[] packedIntervals)
        => packedIntervals.Length == 0
            ? null
            : UnpackInterval(packedIntervals[^1]).End;

    /// <summary>
    /// Вычисляет суммарное покрытие коллекции за один проход.
    /// </summary>
    private static TimeSpan CalculateTotalDuration(ulong[] packedIntervals)
    {
        TimeSpan totalDuration = TimeSpan.Zero;

        foreach (var packed in packedIntervals)
        {
            var (start, end) = UnpackInterval(packed);
            // This relies on merged intervals not overlapping. Overlapping input would count
            // shared days twice.
            totalDuration += end - start;
        }

        return totalDuration;
    }

    /// <summary>
    /// Формирует битовую маску покрытия для 64 дней, начиная с <paramref name="baseDate"/>.
    /// </summary>
    /// <param name="packedIntervals">Хранимый список объединенных упакованных интервалов.</param>
    /// <param name="baseDate">Дата, соответствующая нулевому биту маски.</param>
    /// <remarks>
    /// Возвращает 64-битную маску, каждый бит которой представляет один день,
    /// для быстрой отсечки запросов за O(1). 
    /// </remarks>
    private static ulong CreateGlobalMask(ulong[] packedIntervals, DateTime baseDate)
    {
        var mask = 0UL;
        foreach (var packed in packedIntervals)
        {
            var (start, end) = UnpackInterval(packed);
            // A bit is set for every day any interval touches inside the window. Intervals that
            // lie wholly outside the window add nothing.
            mask |= Create64DayMask(start, end, baseDate);
        }

        return mask;
    }

    private static void ValidateSearchRange(DateTime start, DateTime end)
    {
        // Equal dates count as an empty range and are rejected, as well as reversed ones.
        if (start >= end)
            throw new ArgumentException("Дата начала должна быть раньше даты окончания.");
    }

    /// <summary>
    /// Создает 64-битную маску для диапазона дат.
    /// Каждый бит представляет отдельный день, начиная с <paramref name="baseDate"/>.
    /// Часть диапазона до <paramref name="baseDate"/> отбрасывается, конец ограничивается 63-м битом.
    /// </summary>
    /// <returns>0, если диапазон полностью за пределами 64-дневного окна; иначе маску с флагами дней диапазона.</returns>
    private static ulong Create64DayMask(DateTime startTime, DateTime endTime, DateTime baseDate)
    {
        var earliest = (startTime.Date - baseDate).Days;
        var longest = (endTime.Date - startTime.Date).Days;

        // The interval ends before the base date and is fully outside the window.
        if (earliest + longest < 0)
            return 0;

        // The part of the interval before the base date is cut away, so the first bit is never
        // negative.
        var bitIndex = earliest > 0 ? earliest : 0;
        var rangeEndIndex = earliest + longest;

        if (bitIndex > 63)
            return 0;
        // Days beyond bit 63 fall outside the window and are clamped away.
        if (rangeEndIndex > 63) rangeEndIndex = 63;

        if (bitIndex > rangeEndIndex)
            return 0;

        // rangeEndIndex is start plus length, which is the exclusive end day. The mask meaning
        // therefore depends on whether BuildMask treats its upper bound as inclusive.
        return IntervalCollectionExtensions.BuildMask(bitIndex, rangeEndIndex);
    }
}
