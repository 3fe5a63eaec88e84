/*
 * Makes no API call and always completes at once with null, meaning no calendar is available.
 */
using Normativ.PublicApi.Client.Core.ProductionCalendarModel;

namespace TelnoVik.Talk.Normativ.Api.Client.Client;

public class NoopTalkNormativApiClient : ITalkNormativApiClient
{
    public Task<DayInfo[]> GetProductionCalendarDaysForYear(int year)
        => Task.FromResult((DayInfo[])null!);
}
