/*
 * Contract for fetching one year's production-calendar days, where null means no calendar.
 */
using Normativ.PublicApi.Client.Core.ProductionCalendarModel;

namespace TelnoVik.Talk.Normativ.Api.Client.Client;

public interface ITalkNormativApiClient
{
    Task<DayInfo[]?> GetProductionCalendarDaysForYear(int year);
}
