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
}
