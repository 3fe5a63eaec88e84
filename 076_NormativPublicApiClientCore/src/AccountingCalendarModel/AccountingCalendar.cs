/*
 * Calls the accounting-calendar part of the API. Each method builds a GET URL through
 * RequestBuilderFactory, wraps it in a Vostok Request and passes it to the injected
 * INormativApiHttpClient. The method returns that client call's task as it is. The event queries
 * start from CreateForEvents, and the two reference-book methods start from
 * CreateForAccountingCalendar. No method awaits, checks its arguments or keeps state other than
 * the shared client. Timeout, cancellation, error handling and deserialization into the typed
 * Result are all left to that client.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Kontur.IDevOps.Core.Result;
using Normativ.PublicApi.Client.Core.CoreClient;
using Vostok.Clusterclient.Core.Model;
using Normativ.PublicApi.Client.Core.Helpers;

namespace Normativ.PublicApi.Client.Core.AccountingCalendarModel;

public class AccountingCalendar : IAccountingCalendar
{
    /// <summary>
    /// The only state, shared by every request this instance sends; the constructor stores it as
    /// given.
    /// </summary>
    private readonly INormativApiHttpClient httpClient;

    public AccountingCalendar(INormativApiHttpClient httpClient)
    {
        this.httpClient = httpClient;
    }


    public Task<Result<PublicEventsModel, HttpResultError>> GetAllEvents(int year
        , TimeSpan? timeout = default
        , CancellationToken cancellationToken = default)
    {
        // The year goes into the path after the "all" segment, not into the query string, and is
        // passed on without any range check.
        var url = RequestBuilderFactory.CreateForEvents()
            .AppendToPath("all")
            .AppendToPath(year)
            .Build();

        var request = Request.Get(url);

        // The task is returned without being awaited, so any failure shows up only when the caller
        // awaits it; a null timeout is handed through for the client to interpret.
        return httpClient.SendRequestAsync<PublicEventsModel>(request
                                                            , timeout
                                                            , cancellationToken);
    }

    /// <param name="period">Диапазон дат для поиска</param>
    /// <param name="offset">Индекс первого возвращаемого элемента (по умолчанию 0)</param>
    /// <param name="limit">Количество элементов на страницу (по умолчанию 20)</param>
    /// <param name="orgLegalParams">Правовая форма</param>
    /// <param name="orgIndustryParams">Сфера деятельности</param>
    /// <param name="actions">Действие</param>
    public Task<Result<PublicEventsCollectionResourceModel, HttpResultError>> GetEventsByOrganization(
        Period period
        , int? offset, int? limit, int[]? orgLegalParams = null, int[]? orgIndustryParams = null
        , int[]? actions = null, TimeSpan? timeout = default, CancellationToken cancellationToken = default)
    {
        // Filters here go into the query string, unlike GetAllEvents, which puts its year in the
        // path. The period is split into dateFrom and dateTo. The three int arrays go through the
        // comma-separated helper under their own parameter names. How null paging values or arrays
        // end up in the URL is left to the builder.
        var url = RequestBuilderFactory.CreateForEvents()
                                       .AppendPeriodDatesToQuery(period, "dateFrom", "dateTo")
                                       .AppendToQuery("offset", offset)
                                       .AppendToQuery("limit", limit)
                                       .AppendCommaSeparatedToQuery("orgLegalParams", orgLegalParams)
                                       .AppendCommaSeparatedToQuery("orgIndustryParams", orgIndustryParams)
                                       .AppendCommaSeparatedToQuery("actions", actions)
                                       .Build();

        var request = Request.Get(url);

        return httpClient.SendRequestAsync<PublicEventsCollectionResourceModel>(request, timeout, cancellationToken);
    }

    /// <param name="offset">Индекс первого возвращаемого элемента (по умолчанию 0)</param>
    /// <param name="limit">Количество элементов на страницу (по умолчанию 20)</param>
    /// <param name="orgLegalParams">Правовая форма</param>
    /// <param name="orgIndustryParams">Сфера деятельности</param>
    public Task<Result<PublicEventsCollectionResourceModel, HttpResultError>> GetNearestEventsByOrganization(
        int? offset, int? limit, int[]? orgLegalParams = null, int[]? orgIndustryParams = null
        , TimeSpan? timeout = default, CancellationToken cancellationToken = default)
    {
        // Sends no dates at all: the "nearest" path segment replaces the period. Paging and the
        // two organization filters match GetEventsByOrganization, but there is no actions filter.
        var url = RequestBuilderFactory
                  .CreateForEvents()
                  .AppendToPath("nearest")
                  .AppendToQuery("offset", offset)
                  .AppendToQuery("limit", limit)
                  .AppendCommaSeparatedToQuery("orgLegalParams", orgLegalParams)
                  .AppendCommaSeparatedToQuery("orgIndustryParams", orgIndustryParams)
                  .Build();

        var request = Request.Get(url);

        return httpClient.SendRequestAsync<PublicEventsCollectionResourceModel>(request, timeout, cancellationToken);
    }

    /// <summary>
    /// Получить справочник правовых форм организаций
    /// </summary>
    public Task<Result<Dictionary<int, string>, HttpResultError>> GetReferenceByOrgLegalParams(TimeSpan? timeout = default
        , CancellationToken cancellationToken = default)
    {
        // Reference books are built from the accounting-calendar base rather than the events base.
        // The body is deserialized as a map from int keys to string values.
        var url = RequestBuilderFactory.CreateForAccountingCalendar()
            .AppendToPath("references")
            .AppendToPath("orglegalparams")
            .Build();

        var request = Request.Get(url);

        return httpClient.SendRequestAsync<Dictionary<int, string>>(request, timeout, cancellationToken);
    }


    /// <summary>
    /// Получить справочник сфер деятельности организаций
    /// </summary>
    public Task<Result<Dictionary<int, string>, HttpResultError>> GetReferenceByOrgIndustryParams(TimeSpan? timeout = default
        , CancellationToken cancellationToken = default)
    {
        // Identical to GetReferenceByOrgLegalParams except for the last path segment.
        var url = RequestBuilderFactory.CreateForAccountingCalendar()
            .AppendToPath("references")
            .AppendToPath("orgindustryparams")
            .Build();

        var request = Request.Get(url);

        return httpClient.SendRequestAsync<Dictionary<int, string>>(request, timeout, cancellationToken);
    }
}
