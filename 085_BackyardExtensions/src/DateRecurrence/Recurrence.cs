using System.Globalization;

namespace Backyard.Extensions.DateRecurrence;

/// <summary>
/// Предоставляет фабричные методы для создания паттернов повторения и декодирования строк iCal (RRULE).
/// </summary>
public static class Recurrence
{
	/// <summary>
	/// Создает паттерн еженедельного повторения.
	/// </summary>
	/// <param name="days">Массив дней недели для срабатывания условия.</param>
	/// <param name="interval">Интервал повторения в неделях.</param>
	public static RecurrencePattern Weekly(DayOfWeek[] days, int interval = 1) => new WeeklyPattern(days, interval);

	/// <summary>
	/// Создает паттерн ежемесячного повторения в фиксированный день месяца.
	/// </summary>
	/// <param name="dayOfMonth">День месяца.</param>
	/// <param name="interval">Интервал повторения в месяцах.</param>
	public static RecurrencePattern Monthly(int dayOfMonth, int interval = 1) => new MonthlyPattern(dayOfMonth, interval);

	/// <summary>
	/// Создает паттерн ежегодного повторения в определенную дату.
	/// </summary>
	/// <param name="day">День даты.</param>
	/// <param name="month">Номер месяца.</param>
	/// <param name="interval">Интервал повторения в годах.</param>
	public static RecurrencePattern Yearly(int day, int month, int interval = 1) => new YearlyPattern(day, month, interval);

	/// <summary>
	/// Создает относительный паттерн повторения на основе месяца (например, «Третья пятница каждого месяца»).
	/// </summary>
	/// <param name="day">День недели для срабатывания условия.</param>
	/// <param name="occurrence">
	/// Порядковый номер повторения в месяце (1-я, 2-я... 5-я, где 5-я обозначает последнее вхождение).
	/// </param>
	/// <param name="interval">Интервал повторения в месяцах.</param>
	public static RecurrencePattern RelativeMonthly(DayOfWeek day, int occurrence, int interval = 1) =>
		new RelativePattern(day, occurrence, interval);

	/// <summary>
	/// Создает паттерн ежегодного относительного повторения (например, «Второе воскресенье мая»).
	/// </summary>
	/// <param name="day">День недели.</param>
	/// <param name="occurrence">Порядковый номер вхождения (5 указывает на последнее вхождение в месяце).
	/// </param>
	/// <param name="month">Номер месяца.</param>
	/// <param name="interval">Интервал повторения в годах.</param>
	public static RecurrencePattern RelativeYearly(DayOfWeek day, int occurrence, int month, int interval = 1) =>
		new RelativePattern(day, occurrence, interval, month);

	/// <summary>
	/// Разбирает строку правила повторения iCalendar (RRULE) и возвращает соответствующий объект <see cref="RecurrencePattern"/>.
	/// </summary>
	/// <param name="rrule">Строка-спецификация RRULE (например, "FREQ=WEEKLY;INTERVAL=1;BYDAY=MO,WE").</param>
	/// <returns>Созданный экземпляр паттерна повторения.</returns>
	/// <exception cref="NotSupportedException">Выбрасывается, если указанный тип FREQ не поддерживается.</exception>
	public static RecurrencePattern FromRRule(ReadOnlySpan<char> rrule)
	{
		// Missing keys keep these defaults: INTERVAL 1, and zero for BYMONTHDAY and BYMONTH.
		ReadOnlySpan<char> freq = [];
		int interval = 1;
		int dayOfMonth = 0;
		int targetMonth = 0;
		ReadOnlySpan<char> byDaySpan = [];

		ReadOnlySpan<char> remaining = rrule;
		while (!remaining.IsEmpty)
		{
			int semicolonIndex = remaining.IndexOf(';');
			// Segments without '=' and unknown keys are skipped; a repeated key keeps its last
			// value.
			var segment = semicolonIndex == -1 ? remaining : remaining[..semicolonIndex];

			int equalsIndex = segment.IndexOf('=');
			if (equalsIndex != -1)
			{
				var key = segment[..equalsIndex];
				var value = segment[(equalsIndex + 1)..];

				// Keys and FREQ values are compared case-sensitively, so lowercase input is not
				// recognised.
				if (key.SequenceEqual("FREQ".AsSpan()))
				{
					freq = value;
				}
				else if (key.SequenceEqual("INTERVAL".AsSpan()))
				{
					// int.Parse throws FormatException or OverflowException on bad numbers; a null
					// provider uses the current culture.
					interval = int.Parse(value, NumberStyles.Integer, null);
				}
				else if (key.SequenceEqual("BYMONTHDAY".AsSpan()))
				{
					dayOfMonth = int.Parse(value, NumberStyles.Integer, null);
				}
				else if (key.SequenceEqual("BYMONTH".AsSpan()))
				{
					targetMonth = int.Parse(value, NumberStyles.Integer, null);
				}
				else if (key.SequenceEqual("BYDAY".AsSpan()))
				{
					byDaySpan = value;
				}
			}

			remaining = semicolonIndex == -1 ? [] : remaining[(semicolonIndex + 1)..];
		}

		if (freq.SequenceEqual("WEEKLY".AsSpan()))
		{
			return Recurrence.Weekly(ParseWeeklyDays(byDaySpan), interval);
		}

		if (freq.SequenceEqual("MONTHLY".AsSpan()))
		{
			// A MONTHLY rule with BYDAY becomes relative; BYMONTHDAY is then ignored.
			if (byDaySpan.IsEmpty)
			{
				return Recurrence.Monthly(dayOfMonth, interval);
			}

			var (monthlyDay, monthlyOccurrence) = ParseRelativeDay(byDaySpan);
			return Recurrence.RelativeMonthly(monthlyDay, monthlyOccurrence, interval);
		}

		if (freq.SequenceEqual("YEARLY".AsSpan()))
		{
			if (byDaySpan.IsEmpty)
			{
				return Recurrence.Yearly(dayOfMonth, targetMonth, interval);
			}

			var (yearlyDay, yearlyOccurrence) = ParseRelativeDay(byDaySpan);
			return Recurrence.RelativeYearly(yearlyDay, yearlyOccurrence, targetMonth, interval);
		}

		// An absent FREQ reaches here too, reported with an empty type name.
		throw new NotSupportedException($"Тип повторения '{freq}' не поддерживается.");
	}

	private static DayOfWeek[] ParseWeeklyDays(ReadOnlySpan<char> byDaySpan)
	{
		if (byDaySpan.IsEmpty)
		{
			return [];
		}

		var days = new List<DayOfWeek>(7);
		var remaining = byDaySpan;

		while (!remaining.IsEmpty)
		{
			int commaIndex = remaining.IndexOf(',');
			var token = commaIndex == -1 ? remaining : remaining[..commaIndex];

			// Every comma-separated code must be a valid two-letter day, otherwise
			// ArgumentException is thrown; duplicates are kept.
			days.Add(Recurrence.MapIColToDayOfWeek(token));
			remaining = commaIndex == -1 ? [] : remaining[(commaIndex + 1)..];
		}

		return [.. days];
	}

	private static (DayOfWeek DayOfWeek, int Occurrence) ParseRelativeDay(ReadOnlySpan<char> byDaySpan)
	{
		int digitCount = 0;
		// Leading digits and minus signs form the occurrence, e.g. "3FR" gives 3 and Friday, and
		// "FR" alone defaults to 1.
		while (digitCount < byDaySpan.Length && (char.IsDigit(byDaySpan[digitCount]) || byDaySpan[digitCount] is '-'))
		{
			digitCount++;
		}

		var numberSpan = byDaySpan[..digitCount];
		var daySpan = byDaySpan[digitCount..];

		int occurrence = 1;
		if (!numberSpan.IsEmpty)
		{
			// Only "-1" maps to the last-occurrence value 5; other negatives are parsed as they
			// stand.
			occurrence = numberSpan.SequenceEqual("-1".AsSpan())
				? 5
				: int.Parse(numberSpan, NumberStyles.Integer, null);
		}

		return (Recurrence.MapIColToDayOfWeek(daySpan), occurrence);
	}

	private static DayOfWeek MapIColToDayOfWeek(ReadOnlySpan<char> token)
	{
		// Matching the second letter first narrows the comparison; TU and SU share 'U' and are
		// told apart by the full check.
		return token.Length is 2 ? token[1] switch
		{
			'O' when token.SequenceEqual("MO".AsSpan()) => DayOfWeek.Monday,
			'U' when token.SequenceEqual("TU".AsSpan()) => DayOfWeek.Tuesday,
			'E' when token.SequenceEqual("WE".AsSpan()) => DayOfWeek.Wednesday,
			'H' when token.SequenceEqual("TH".AsSpan()) => DayOfWeek.Thursday,
			'R' when token.SequenceEqual("FR".AsSpan()) => DayOfWeek.Friday,
			'A' when token.SequenceEqual("SA".AsSpan()) => DayOfWeek.Saturday,
			'U' when token.SequenceEqual("SU".AsSpan()) => DayOfWeek.Sunday,
			_ => throw new ArgumentException($"Неизвестный код дня недели: {token}")
		} : throw new ArgumentException($"Неизвестный код дня недели: {token}");
	}
}
