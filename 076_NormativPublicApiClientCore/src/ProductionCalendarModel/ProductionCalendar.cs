/*
 * Queries the production-calendar endpoints for a period, returning the day list or the count of
 * working days or working hours. Each method builds a GET URL with dateFrom and dateTo in
 * year-month-day form and sends it through the shared HTTP client. The client's default parsers
 * turn the body into the result or an HttpResultError.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Normativ.PublicApi.Client.Core.CoreClient;
using Normativ.PublicApi.Client.Core.Helpers;
using Kontur.IDevOps.Core.Result;

namespace Normativ.PublicApi.Client.Core.ProductionCalendarModel
{
    public class ProductionCalendar : IProductionCalendar
    {
        private readonly INormativApiHttpClient httpClient;

        public ProductionCalendar(INormativApiHttpClient httpClient) => this.httpClient = httpClient;

        public Task<Result<IEnumerable<DayInfo>, HttpResultError>> GetDays(
            Period period,
            TimeSpan? timeout = null,
            CancellationToken cancellationToken = default)
        {
            // Gives prodcalendar/days?dateFrom=...&dateTo=..., and the body is read as a list of
            // DayInfo.
            var uri = RequestBuilderFactory.CreateForDays()
                .AppendPeriodDatesToQuery(period, "dateFrom", "dateTo")
                .Build();
            return httpClient.SendRequestAsync<IEnumerable<DayInfo>>(Vostok.Clusterclient.Core.Model.Request.Get(uri), timeout, cancellationToken);
        }

        /// <summary>
        /// Requests prodcalendar/workingTime/days; the body is a single integer that CountConverter
        /// wraps into a Count.
        /// </summary>
        public Task<Result<Count, HttpResultError>> GetWorkingDaysCount(
            Period period,
            TimeSpan? timeout = null,
            CancellationToken cancellationToken = default)
        {
            var uri = RequestBuilderFactory.CreateForWorkingTime()
                .AppendToPath("days")
                .AppendPeriodDatesToQuery(period, "dateFrom", "dateTo")
                .Build();
            return httpClient.SendRequestAsync<Count>(Vostok.Clusterclient.Core.Model.Request.Get(uri), timeout, cancellationToken);
        }

        /// <summary>
        /// Same as the day count, but for the hours segment, prodcalendar/workingTime/hours.
        /// </summary>
        public Task<Result<Count, HttpResultError>> GetWorkingHoursCount(Period period,
            TimeSpan? timeout = null,
            CancellationToken cancellationToken = default)
        {
            var uri = RequestBuilderFactory.CreateForWorkingTime()
                .AppendToPath("hours")
                .AppendPeriodDatesToQuery(period, "dateFrom", "dateTo")
                .Build();
            return httpClient.SendRequestAsync<Count>(Vostok.Clusterclient.Core.Model.Request.Get(uri), timeout, cancellationToken);
        }
    }
}
