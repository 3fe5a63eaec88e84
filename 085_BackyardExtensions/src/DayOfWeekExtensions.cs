namespace Backyard.Extensions;

/// <summary>
/// Реализует методы для работы с днем недели: преобразование системных номеров в номера ISO 8601.
/// </summary>
public static class DayOfWeekExtensions
{
    /// <summary>
    /// Преобразует представление дня недели из системного формата (где воскресенье = 0)
    /// в формат ISO 8601 (где понедельник = 1, а воскресенье = 7).
    /// </summary>
    /// <returns>Числовое значение от 1 (понедельник) до 7 (воскресенье).</returns>
    public static int ToISO(this DayOfWeek dayOfWeek)
    {
        // Adding 6 before taking mod 7 shifts Monday to 0 and Sunday to 6, so the final +1 gives
        // 1..7. For example, Sunday gives (0+6)%7+1 = 7.
        return ((int)dayOfWeek + 6) % 7 + 1;
    }
}
