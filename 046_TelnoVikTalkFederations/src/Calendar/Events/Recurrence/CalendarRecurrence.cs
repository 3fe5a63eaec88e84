/*
 * Describes how a calendar event repeats. It holds a pattern type and a start date. The end is an
 * optional date or an optional event count. The remaining fields are optional parts used by the
 * pattern types, such as interval, day of month, weekdays, month and week index, plus the id of
 * the first event.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.Talk.Federations.Calendar.Events.Recurrence
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class CalendarRecurrence
    {
        public CalendarRecurrencePatternType Type { [UsedImplicitly] get; [UsedImplicitly] set; }
        public DateTime StartDate { [UsedImplicitly] get; [UsedImplicitly] set; }
        public DateTime? EndDate { [UsedImplicitly] get; [UsedImplicitly] set; }
        public int? NumberOfEvents { [UsedImplicitly] get; [UsedImplicitly] set; }
        public int? Interval { [UsedImplicitly] get; [UsedImplicitly] set; }
        public int? DayOfMonth { [UsedImplicitly] get; [UsedImplicitly] set; }
        /// <summary>
        /// This array has no initializer, unlike the attendee arrays, so it is null on a new
        /// instance.
        /// </summary>
        public CalendarDayOfTheWeek[] DaysOfTheWeek { [UsedImplicitly] get; [UsedImplicitly] set; }
        public CalendarMonth? Month { [UsedImplicitly] get; [UsedImplicitly] set; }
        public CalendarDayOfTheWeekIndex? DayOfTheWeekIndex { [UsedImplicitly] get; [UsedImplicitly] set; }
        public string? FirstEventId { [UsedImplicitly] get; [UsedImplicitly] set; }
    }

    public enum CalendarDayOfTheWeekIndex
    {
        /// <summary>
        /// The index starts at 1, and Last is 5 rather than a fifth occurrence.
        /// </summary>
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
        Last = 5
    }

    public enum CalendarRecurrencePatternType
    {
        /// <summary>
        /// An unset Type defaults to 0, which reads as NotSupported.
        /// </summary>
        NotSupported = 0,
        Daily = 1,
        DailyRegeneration = 2,
        Weekly = 3,
        WeeklyRegeneration = 4,
        Monthly = 5,
        MonthlyRegeneration = 6,
        RelativeMonthly = 7,
        Yearly = 8,
        RelativeYearly = 9,
        YearlyRegeneration = 10
    }
}
