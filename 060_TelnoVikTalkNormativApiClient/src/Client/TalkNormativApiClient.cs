/*
 * Loads a year's production-calendar days from Normativ.API through a distributed cache. The
 * public method asks the cache for a per-year key and passes the private overload as the factory,
 * so the API is queried only when the cache lacks that entry. The entry lives until the end of the
 * current UTC year. API errors and empty results are logged as warnings and become null.
 */
using Microsoft.Extensions.Logging;

using Normativ.PublicApi.Client.Core;
using Normativ.PublicApi.Client.Core.ProductionCalendarModel;
using Normativ.PublicApi.ExternalClient;

using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.Normativ.Api.Client.Configuration;

using Vostok.Logging.Abstractions;


namespace TelnoVik.Talk.Normativ.Api.Client.Client;

public class TalkNormativApiClient : ITalkNormativApiClient
{
    /// <summary>
    /// The key provider closes over the configuration object, so each call reads the current ApiKey
    /// and picks up any later change to it.
    /// </summary>
    public TalkNormativApiClient(NormativApiClientConfiguration normativApiClientConfiguration, ILog log,
                                 ITalkDistributedCache talkDistributedCache, ILogger<TalkNormativApiClient> logger)
    {
        var settings = new NormativApiClientSettings
        {
            Url = normativApiClientConfiguration.ApiUrl,
            ApiKeyProvider = () => normativApiClientConfiguration.ApiKey,
        };
        _normativApiClient = new NormativApiClient(log, settings);
        _talkDistributedCache = talkDistributedCache;
        _logger = logger;
    }

    /// <summary>
    /// One entry per year: year 2025 yields "ProductionCalendar-2025".
    /// </summary>
    public static string GetProductionCalendarCacheKey(int year)
        => $"ProductionCalendar-{year}";

    public async Task<DayInfo[]?> GetProductionCalendarDaysForYear(int year)
    {
        return await _talkDistributedCache.GetOrCreate(GetProductionCalendarCacheKey(year), async token => await GetProductionCalendarDaysForYear(year, token),
                                                       GetProductionCalendarCacheExpiration());
    }

    private async Task<DayInfo[]?> GetProductionCalendarDaysForYear(int year, CancellationToken cancellationToken)
    {
        // Spans January 1 to December 31 of the requested year; a year outside 1 to 9999 makes
        // DateTime throw.
        var yearPeriod = new Period(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
        var daysInfoResult = await _normativApiClient.ProductionCalendar.GetDays(yearPeriod, cancellationToken: cancellationToken);
        if (daysInfoResult.HasError)
        {
            _logger.LogWarning("Ошибка получения производственного календаря из Normativ.API: {error}", daysInfoResult.ErrorOrDefault());
            return null;
        }

        // A result can carry no value even without an error, so a null value and an empty list are
        // both treated as missing data.
        var daysInfo = daysInfoResult.ValueOrDefault()?.ToArray();
        if (daysInfo is null or { Length: 0 })
        {
            _logger.LogWarning("В производственном календаре Normativ.API нет данных за год {year}", year);
            return null;
        }

        return daysInfo;
    }

    /// <summary>
    /// Measures from now to one microsecond before the next UTC new year, using the current year
    /// rather than the requested one, so every cached year expires at the same moment. Called one
    /// hour before year end, it returns just under one hour.
    /// </summary>
    private static TimeSpan GetProductionCalendarCacheExpiration()
    {
        var oneMicroSecondToEnd = new DateTime(DateTime.UtcNow.Year + 1, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMicroseconds(-1);
        return oneMicroSecondToEnd - DateTime.UtcNow;
    }

    private readonly NormativApiClient _normativApiClient;
    private readonly ITalkDistributedCache _talkDistributedCache;
    private readonly ILogger<TalkNormativApiClient> _logger;
}
