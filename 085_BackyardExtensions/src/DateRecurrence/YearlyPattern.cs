namespace Backyard.Extensions.DateRecurrence;

/// <summary>
/// Паттерн повторения, основанный на годовом графике (например, каждый год 15 мая).
/// </summary>
/// <param name="day">Фиксированный день даты.</param>
/// <param name="month">Фиксированный месяц даты.</param>
/// <param name="interval">Периодичность в годах.</param>
internal class YearlyPattern(int day, int month, int interval) : RecurrencePattern
{
	private readonly int _day = day;
	private readonly int _month = month;
	private readonly int _interval = interval;

	internal override IEnumerable<DateOnly> Generate(DateOnly start)
	{
		int currentYear = start.Year;

		while (true)
		{
			// Clamping the day keeps February 29 valid in non-leap years, giving the 28th.
			int daysInMonth = DateTime.DaysInMonth(currentYear, _month);
			int actualDay = Math.Min(_day, daysInMonth);

			var currentDate = new DateOnly(currentYear, _month, actualDay);

			// Only the start year can be skipped; later years are always after start.
			if (currentDate >= start)
			{
				yield return currentDate;
			}

			currentYear += _interval;
		}
	}

	/// <inheritdoc/>
	public override string ToRRule() => $"FREQ=YEARLY;INTERVAL={_interval};BYMONTH={_month};BYMONTHDAY={_day}";
}
