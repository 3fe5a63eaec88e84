/*
 * Weekdays numbered 1 to 7 from Monday and months 1 to 12 from January; unlike System.DayOfWeek,
 * Sunday is 7 rather than 0, while months match DateTime.Month.
 */
namespace TelnoVik.Talk.Federations.Calendar.Events.Recurrence
{
    public enum CalendarDayOfTheWeek
    {
        Monday = 1,
        Tuesday = 2,
        Wednesday = 3,
        Thursday = 4,
        Friday = 5,
        Saturday = 6,
        Sunday = 7
    }

    public enum CalendarMonth
    {
        January = 1,
        February = 2,
        March = 3,
        April = 4,
        May = 5,
        June = 6,
        July = 7,
        August = 8,
        September = 9,
        October = 10,
        November = 11,
        December = 12
    }
}
