/*
 * Contract for the production calendar. For a given Period it returns per-day information, the
 * number of working days or the number of working hours, the last two as a Count. Each call takes
 * an optional timeout and cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Kontur.IDevOps.Core.Result;
using Normativ.PublicApi.Client.Core.CoreClient;

namespace Normativ.PublicApi.Client.Core.ProductionCalendarModel;

public interface IProductionCalendar
{
    Task<Result<IEnumerable<DayInfo>, HttpResultError>> GetDays(Period period, TimeSpan? timeout = default
        , CancellationToken cancellationToken = default);

    Task<Result<Count, HttpResultError>> GetWorkingDaysCount(Period period, TimeSpan? timeout = default
        , CancellationToken cancellationToken = default);

    Task<Result<Count, HttpResultError>> GetWorkingHoursCount(Period period, TimeSpan? timeout = default
        , CancellationToken cancellationToken = default);
}
