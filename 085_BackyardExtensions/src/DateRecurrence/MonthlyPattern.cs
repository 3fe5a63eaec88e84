namespace Backyard.Extensions.DateRecurrence;

/// <summary>
/// Паттерн повторения, основанный на месячном графике (например, каждый месяц 15-го числа).
/// </summary>
/// <param name="dayOfMonth">Фиксированный день месяца для срабатывания условия.</param>
/// <param name="interval">Периодичность в месяцах.</param>
internal class MonthlyPattern(int dayOfMonth, int interval) : RecurrencePattern
{
	private readonly int _dayOfMonth = dayOfMonth;
	private readonly int _interval = interval;

	internal override IEnumerable<DateOnly> Generate(DateOnly start)
	{
		// Iteration goes by first-of-month so AddMonths never drifts after a clamped day such as
		// the 28th.
		var currentMonth = new DateOnly(start.Year, start.Month, 1);
		// A missing BYMONTHDAY (zero) takes the day of start, as WeeklyPattern takes its weekday.
		int dayOfMonth = _dayOfMonth is 0 ? start.Day : _dayOfMonth;

		while (true)
		{
			int daysInMonth = DateTime.DaysInMonth(currentMonth.Year, currentMonth.Month);
			// Days past the month end are clamped, e.g. 31 in February gives the 28th or 29th.
			// Negative days count back from the month end as in iCalendar (-1 is the last day) and are clamped likewise.
			int actualDay = dayOfMonth > 0
				? Math.Min(dayOfMonth, daysInMonth)
				: Math.Max(daysInMonth + dayOfMonth + 1, 1);

			var currentDate = new DateOnly(currentMonth.Year, currentMonth.Month, actualDay);

			// Dates in the start month earlier than start are skipped; the sequence is infinite
			// and must be bounded by the caller.
			if (currentDate >= start)
			{
				yield return currentDate;
			}

			currentMonth = currentMonth.AddMonths(_interval);
		}
	}

	/// <inheritdoc/>
	public override string ToRRule() => $"FREQ=MONTHLY;INTERVAL={_interval};BYMONTHDAY={_dayOfMonth}";
}
