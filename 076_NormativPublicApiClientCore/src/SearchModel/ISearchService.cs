using System;
using System.Threading;
using System.Threading.Tasks;
using Kontur.IDevOps.Core.Result;
using Normativ.PublicApi.Client.Core.CoreClient;

namespace Normativ.PublicApi.Client.Core.SearchModel;

/// <summary>
/// Search and Count share the same filters; Count has no paging.
/// </summary>
public interface ISearchService
{
    /// <param name="allowQueryCorrection">Разрешить корректировку запроса</param>
    /// <param name="query">Запрос для поиска</param>
    /// <param name="modules">Список Id модулей (можно получить через GetStructure)</param>
    /// <param name="statuses">Список статусов</param>
    /// <param name="offset">Количество пропускаемых записей с начала списка</param>
    /// <param name="limit">Максимальное количество выводимых</param>
    /// <param name="fromDate">Включительно. Без учета времени и сдвига таймзоны</param>
    /// <param name="toDate">Включительно. Без учета времени и сдвига таймзоны</param>
    /// <param name="timeout">Время ожидания</param>
    /// <param name="cancellationToken"> Отменяет запрос.</param>
    Task<Result<AggregatingSearchResult, HttpResultError>> Search(
        bool allowQueryCorrection
        , string query
        , int[]? modules = default
        , int[]? statuses = default
        , int? offset = default
        , int? limit = default
        , DateTime? fromDate = default
        , DateTime? toDate = default
        , TimeSpan? timeout = default
        , CancellationToken cancellationToken = default);

    /// <param name="allowQueryCorrection">Разрешить корректировку запроса</param>
    /// <param name="query">Запрос для поиска</param>
    /// <param name="modules">Список Id модулей (можно получить через GetStructure)</param>
    /// <param name="statuses">Список статусов</param>
    /// <param name="fromDate">Включительно. Без учета времени и сдвига таймзоны</param>
    /// <param name="toDate">Включительно. Без учета времени и сдвига таймзоны</param>
    /// <param name="timeout">Время ожидания</param>
    /// <param name="cancellationToken"> Отменяет запрос.</param>
    Task<Result<AggregatingSearchResult, HttpResultError>> Count(
        bool allowQueryCorrection
        , string query
        , int[]? modules = default
        , int[]? statuses = default
        , DateTime? fromDate = default
        , DateTime? toDate = default
        , TimeSpan? timeout = default
        , CancellationToken cancellationToken = default);
}
