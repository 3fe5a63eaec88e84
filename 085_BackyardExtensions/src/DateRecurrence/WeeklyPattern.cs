namespace Backyard.Extensions.DateRecurrence;

/// <summary>
/// Паттерн повторения, основанный на недельном графике (например, каждую среду или каждые 2 недели в понедельники и четверги).
/// </summary>
internal class WeeklyPattern : RecurrencePattern
{
	private readonly int _dayBitmask;
	private readonly int _interval;

	/// <summary>
	/// Инициализирует недельный паттерн.
	/// </summary>
	/// <param name="days">Список дней недели для сработки правила.</param>
	/// <param name="interval">Интервал повторения в неделях.</param>
	public WeeklyPattern(DayOfWeek[] days, int interval)
	{
		_interval = interval;

		if (days is { Length: > 0 })
		{
			int mask = 0;
			foreach (var day in days)
			{
				// Repeated days set the same bit, so duplicates are collapsed and ToRRule lists
				// days Sunday first.
				mask |= 1 << (int)day; // Битовая установка дня: Sunday=0, Monday=1, ..., Saturday=6
			}

			_dayBitmask = mask;
		}
	}

	internal override IEnumerable<DateOnly> Generate(DateOnly start)
	{
		var current = start;
		// With no days given, only the weekday of start is used.
		int effectiveMask = _dayBitmask is 0 ? 1 << (int)start.DayOfWeek : _dayBitmask;

		while (true)
		{
			if ((effectiveMask & (1 << (int)current.DayOfWeek)) != 0)
			{
				yield return current;
			}

			var next = current.AddDays(1);

			// Если переход через неделю (воскресенье -> понедельник) и интервал > 1
			if (next.DayOfWeek == DayOfWeek.Monday && _interval > 1)
			{
				next = next.AddDays(7 * (_interval - 1));
			}

			current = next;
		}
	}

	/// <summary>
	/// Копирует значение в буфер и возвращает количество записанных символов.
	/// </summary>
	internal static int WriteChars(Span<char> buffer, ReadOnlySpan<char> value)
	{
		value.CopyTo(buffer);
		return value.Length;
	}

	/// <summary>
	/// Форматирует число int в буфер. Возвращает количество символов, либо 0, если места не хватило.
	/// </summary>
	internal static int WriteNumber(Span<char> buffer, int value) =>
		value.TryFormat(buffer, out int charsWritten, default, null) ? charsWritten : 0;

	/// <inheritdoc/>
	public override string ToRRule()
	{
		// The longest output is 21 prefix chars, up to 11 for the number, 7 for ";BYDAY=" and 20
		// for seven days, which fits in 64.
		Span<char> buffer = stackalloc char[64];
		int position = 0;

		position += WriteChars(buffer[position..], "FREQ=WEEKLY;INTERVAL=".AsSpan());
		// WriteNumber returns 0 when space runs out, so position never exceeds the buffer.
		position += WriteNumber(buffer[position..], _interval);

		if (_dayBitmask != 0)
		{
			position += WriteChars(buffer[position..], ";BYDAY=".AsSpan());

			bool isFirst = true;
			for (int i = 0; i < 7; i++)
			{
				if ((_dayBitmask & (1 << i)) != 0)
				{
					if (!isFirst)
					{
						position += WriteChars(buffer[position..], ",".AsSpan());
					}

					position += WriteChars(buffer[position..], GetIColDayName((DayOfWeek)i));
					isFirst = false;
				}
			}
		}

		return new(buffer[..position]);
	}
}
