namespace Backyard.Extensions.DateRecurrence;

/// <summary>
/// Паттерн относительного повторения (например, «третья пятница месяца» или «последний понедельник месяца»).
/// </summary>
/// <param name="dayOfWeek">Искомый день недели.</param>
/// <param name="occurrence">
/// Порядковый номер искомого дня в месяце (1-5). Значение 5 ставится для указания «последнего вхождения».
/// </param>
/// <param name="interval">
/// Периодичность (интервал) смены периодов: месяцы для месячного паттерна или годы для годового.
/// </param>
/// <param name="targetMonth">Месяц для годового паттерна; для месячного не задается.</param>
internal class RelativePattern(DayOfWeek dayOfWeek, int occurrence, int interval, int? targetMonth = null) : RecurrencePattern
{
	private readonly DayOfWeek _dayOfWeek = dayOfWeek;
	private readonly int _occurrence = occurrence;
	private readonly int _interval = interval;
	private readonly int? _targetMonth = targetMonth;

	internal override IEnumerable<DateOnly> Generate(DateOnly start)
	{
		// A yearly pattern starts in the target month of the start year, so if that date is before
		// start the first result is next period.
		var currentMonth = _targetMonth.HasValue
		? new DateOnly(start.Year, _targetMonth.Value, 1)
		: new DateOnly(start.Year, start.Month, 1);

		while (true)
		{
			var relativeDay = GetRelativeDay(currentMonth.Year, currentMonth.Month);

			if (relativeDay >= start)
			{
				yield return relativeDay;
			}

			// Шаг генератора: для годового смещения интервал — годы, иначе — месяцы
			currentMonth = _targetMonth.HasValue
				? currentMonth.AddYears(_interval)
				: currentMonth.AddMonths(_interval);
		}
	}

	private DateOnly GetRelativeDay(int year, int month)
	{
		// Обработка «последнего» вхождения искомого дня в текущем месяце
		if (_occurrence is 5)
		{
			var lastDayOfMonth = new DateOnly(year, month, DateTime.DaysInMonth(year, month));

			// Движение назад от конца месяца до первого нужного дня недели
			while (lastDayOfMonth.DayOfWeek != _dayOfWeek)
			{
				lastDayOfMonth = lastDayOfMonth.AddDays(-1);
			}

			return lastDayOfMonth;
		}

		// Вычисление дня по порядковому номеру (арифметический базис смещения)
		var firstDayOfMonth = new DateOnly(year, month, 1);
		// Offset is days from the 1st to the first wanted weekday, e.g. 1st on Tuesday, wanted
		// Friday gives 3.
		int dayOfWeekOffset = (int)_dayOfWeek - (int)firstDayOfMonth.DayOfWeek;
		if (dayOfWeekOffset < 0)
		{
			dayOfWeekOffset += 7;
		}

		// Смещение на _occurrence - 1 недель вперед от первого совпадения
		return firstDayOfMonth.AddDays(dayOfWeekOffset + (7 * (_occurrence - 1)));
	}

	/// <inheritdoc/>
	public override string ToRRule()
	{
		// Value 5 is written as "-1", matching how FromRRule reads it back.
		string icalDay = _occurrence is 5 ? "-1" + GetIColDayName(_dayOfWeek) : _occurrence + GetIColDayName(_dayOfWeek);

		return _targetMonth.HasValue
			? $"FREQ=YEARLY;INTERVAL={_interval};BYMONTH={_targetMonth.Value};BYDAY={icalDay}"
			: $"FREQ=MONTHLY;INTERVAL={_interval};BYDAY={icalDay}";
	}
}
