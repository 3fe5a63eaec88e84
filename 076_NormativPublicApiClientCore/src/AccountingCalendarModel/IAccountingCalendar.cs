using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Kontur.IDevOps.Core.Result;
using Normativ.PublicApi.Client.Core.CoreClient;

namespace Normativ.PublicApi.Client.Core.AccountingCalendarModel;

public interface IAccountingCalendar
{
    /// <summary>
    /// A whole year in one call, unpaged.
    /// </summary>
    Task<Result<PublicEventsModel, HttpResultError>> GetAllEvents(int year, TimeSpan? timeout = default
        , CancellationToken cancellationToken = default);

    /// <param name="period">Диапазон дат для поиска</param>
    /// <param name="offset">Индекс первого возвращаемого элемента (по умолчанию 0)</param>
    /// <param name="limit">Количество элементов на страницу (по умолчанию 20)</param>
    /// <param name="orgLegalParams">Правовая форма</param>
    /// <param name="orgIndustryParams">Сфера деятельности</param>
    /// <param name="actions">Действие</param>
    Task<Result<PublicEventsCollectionResourceModel, HttpResultError>> GetEventsByOrganization(
        Period period
        , int? offset, int? limit
        , int[]? orgLegalParams = null, int[]? orgIndustryParams = null
        , int[]? actions = null
        , TimeSpan? timeout = default, CancellationToken cancellationToken = default);

    /// <param name="offset">Индекс первого возвращаемого элемента (по умолчанию 0)</param>
    /// <param name="limit">Количество элементов на страницу (по умолчанию 20)</param>
    /// <param name="orgLegalParams">Правовая форма</param>
    /// <param name="orgIndustryParams">Сфера деятельности</param>
    Task<Result<PublicEventsCollectionResourceModel, HttpResultError>> GetNearestEventsByOrganization(
        int? offset, int? limit
        , int[]? orgLegalParams = null, int[]? orgIndustryParams = null
        , TimeSpan? timeout = default
        , CancellationToken cancellationToken = default);

    /// <summary>
    /// Получить справочник правовых форм организаций
    /// </summary>
    Task<Result<Dictionary<int, string>, HttpResultError>> GetReferenceByOrgLegalParams(TimeSpan? timeout = default
        , CancellationToken cancellationToken = default);

    /// <summary>
    /// Получить справочник сфер деятельности организаций
    /// </summary>
    Task<Result<Dictionary<int, string>, HttpResultError>> GetReferenceByOrgIndustryParams(TimeSpan? timeout = default
        , CancellationToken cancellationToken = default);
}
