/*
 * Holds an optional start and end date and rejects, when constructed, a start that is later than
 * the end.
 */
using System;

namespace Talk.Platform.Common.Date;

public class DatePeriod
{
    public DateTime? StartDate { get; }
    public DateTime? EndDate { get; }

    public DatePeriod(DateTime? startDate, DateTime? endDate)
    {
        // The lifted comparison is false when either date is null, so open-ended periods pass, and
        // equal dates are allowed.
        if (startDate > endDate)
        {
            throw new ArgumentException("Дата начала не может быть больше даты окончания");
        }

        StartDate = startDate;
        EndDate = endDate;
    }
}
