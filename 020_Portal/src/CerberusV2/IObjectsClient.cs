namespace Portal.CerberusV2
{
    using System;
    using System.Threading.Tasks;

    using Portal.Common;
    using Portal.DataModel.CerberusV2;
    using Object = Portal.DataModel.CerberusV2.Object;

    /// <summary>
    /// An interface presents abilities to work with objects
    /// </summary>
    public interface IObjectsClient
    {
        /// <summary>
        /// Удаляет объект и обьекты, находящиеся в поддереве этого обьекта
        /// </summary>
        /// <param name="request">Запрос на удаление прав и объекта</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        Task<OperationResult> DropAsync(DeleteRightsWithObjectRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Возвращает все объекты по префиксу.
        /// В поиске объекты из скрытых нод не возвращаются
        /// Для проверки существования объектов рекоммендуется использовать CheckObjects, так как он гораздо дешевлее.
        /// </summary>
        /// <param name="request">Запрос на получение всех объектов по префиксу</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Список объектов</returns>
        Task<OperationResult<SearchObjectsResponse>> SearchAsync(SearchByPrefixRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Возвращает всех непосредственных детей данного объекта
        /// </summary>
        /// <param name="request">Запрос на получение всех детей объекта</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        Task<OperationResult<SearchResponse<Object>>> SearchAsync(SearchChildrenRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}
