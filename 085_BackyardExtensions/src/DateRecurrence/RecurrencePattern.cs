namespace Backyard.Extensions.DateRecurrence;

/// <summary>
/// Представляет абстрактное правило повторения событий по датам.
/// </summary>
public abstract class RecurrencePattern
{
	/// <summary>
	/// Форматы названий дней недели в нотации iCalendar (RRULE).
	/// </summary>
	private static readonly string[] ICalDays = ["SU", "MO", "TU", "WE", "TH", "FR", "SA"];

	/// <summary>
	/// Генерирует последовательность дат, удовлетворяющих условиям повторения.
	/// </summary>
	/// <param name="start">Начальная дата, с которой рассчитывается паттерн.</param>
	/// <returns>Последовательность дат повторения.</returns>
	internal abstract IEnumerable<DateOnly> Generate(DateOnly start);

	/// <summary>
	/// Преобразует текущий паттерн в строку правила повторения стандарта iCalendar (RRULE).
	/// </summary>
	/// <returns>Строка формата RRULE.</returns>
	public abstract string ToRRule();

	/// <summary>
	/// Возвращает строковое представление дня недели в формате iCalendar.
	/// </summary>
	protected static string GetIColDayName(DayOfWeek day) => ICalDays[(int)day];
}
