using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.ClientEx.Requisites.Core;
using Portal.Common;
using Portal.Requisites.Requests;
using Portal.Requisites.Responses;
using Vostok.Logging.Abstractions;

namespace Portal.Requisites
{
    /// <summary>
    /// Each public call builds one request through the factory and hands it to the sender with a
    /// per-call strategy; reads use forking strategies, writes use sequential ones.
    /// </summary>
    internal class UserGroupsClient : IUserGroupsClient, ICoreUserGroupsClient
    {
        private readonly UserGroupsRequestFactory factory;
        private readonly ClusterClientRequestSender sender;
        private readonly ILog log;

        /// <summary>
        /// The sender gets the Requisites response handler, the default timeout from settings, and
        /// an optional cluster setup that stays null when UnderlyingClientSettings is null.
        /// </summary>
        internal UserGroupsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new UserGroupsRequestFactory(settings.AuthProvider);
            sender = new ClusterClientRequestSender(
                clusterClientFactory, 
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Requisites),
                settings.DefaultTimeout, 
                log, 
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// Создает группу пользовательских реквизитов.
        /// </summary>
        /// <param name="request">Параметры.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат операции.</returns>
        public Task<OperationResult> CreateAsync(CreateGroupRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // Creation uses Sequential2, while membership changes below use Sequential1; keep
            // writes sequential so a replica does not receive the same write in parallel.
            return sender.SendAsync(factory.CreateGroupRequest(request, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Обновляет группу пользовательских реквизитов.
        /// </summary>
        /// <param name="request">Параметры.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат обновления.</returns>
        public Task<PatchResult> PatchAsync(PatchGroupRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // Patch takes a dedicated result factory and mapper so that a 412 is reported as a
            // rejected-by-filter result instead of a generic failure.
            return sender.SendAsync(factory.PatchGroupRequest(request, sessionId), RequestStrategy.Sequential2,
                PatchResultFactory.Instance, PatchResponseMapper.Instance, log, timeout);
        }

        /// <summary>
        /// Добавляет пользователя в группу.
        /// </summary>
        /// <param name="userId">Id пользователя.</param>
        /// <param name="groupId">Id группы.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат операции.</returns>
        public Task<OperationResult> PutUserInGroupAsync(Guid userId, Guid groupId, TimeSpan? timeout = null, string sessionId = null)
        {
            // Membership is addressed by the pair of ids in the path, so no body is sent.
            return sender.SendAsync(factory.PutUserInGroupRequest(userId, groupId, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        /// <summary>
        /// Удаляет пользователя из группы.
        /// </summary>
        /// <param name="userId">Id пользователя.</param>
        /// <param name="groupId">Id группы.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат операции.</returns>
        public Task<OperationResult> RemoveUserFromGroupAsync(Guid userId, Guid groupId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.RemoveUserFromGroupRequest(userId, groupId, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        /// <summary>
        /// Получает id удаленных и неудаленных пользователей в заданной группе пользовательских реквизитов.
        /// </summary>
        /// <param name="groupId">Id группы.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <param name="ignoreDeletedFlag">Признак игнорирования флага удаления.</param>
        /// <returns>Id пользователей группы.</returns>
        public Task<OperationResult<IList<Guid>>> GetUsersInGroupAsync(Guid groupId, TimeSpan? timeout = null, string sessionId = null, bool? ignoreDeletedFlag = false)
        {
            // ignoreDeletedFlag is nullable and defaults to false; a null value is passed through
            // to the request unchanged.
            var request = new GetUsersInGroupRequest
            {
                GroupId = groupId,
                IgnoreDeletedFlag = ignoreDeletedFlag
            };
            // Reads fork across replicas with Forking3; the generic argument fixes the shape the
            // body is deserialized into.
            return sender.SendAsync<IList<Guid>>(factory.GetUsersInGroupRequest(request, sessionId), RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Получает реквизиты всех групп,в которых состоит пользователь.
        /// </summary>
        /// <param name="userId">Id пользователя.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Реквизиты всех групп.</returns>
        public Task<OperationResult<IList<Group>>> GetGroupsOfUserAsync(Guid userId, TimeSpan? timeout = null, string sessionId = null)
        {
             // Returns full group requisites rather than ids, unlike GetUsersInGroupAsync.
             return sender.SendAsync<IList<Group>>(factory.GetGroupsOfUserRequest(userId, sessionId), RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Удаляет группу пользовательских реквизитов по id.
        /// </summary>
        /// <param name="groupId">Идентификатор группы для удаления.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат операции.</returns>
        public Task<OperationResult> DeleteAsync(Guid groupId, TimeSpan? timeout = null, string sessionId = null)
        {
            // Deletion goes through Sequential2, the same strategy as creation.
            return sender.SendAsync(factory.DeleteGroupRequest(groupId, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Возвращает реквизиты группы пользовательских реквизитов по id.
        /// </summary>
        /// <param name="groupId">Id группы.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Реквизиты группы.</returns>
        public Task<OperationResult<Group>> GetAsync(Guid groupId, TimeSpan? timeout = null, string sessionId = null)
        {
            // A single group lookup uses Forking3, like other reads by id.
            return sender.SendAsync<Group>(factory.GetUserGroupRequest(groupId, sessionId), RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Поиск по группам пользовательских реквизитов.  
        /// </summary>
        /// <param name="request">Параметры поиска.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат поиска.</returns>
        public Task<OperationResult<SearchResponse<Group>>> SearchAsync(SearchRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // Search and batch reads use Forking2 rather than Forking3, so fewer replicas are
            // queried in parallel for these heavier requests.
            return sender.SendAsync<SearchResponse<Group>>(factory.SearchUserGroupsRequest(request, sessionId), RequestStrategy.Forking2, log, timeout);
        }

        /// <summary>
        /// Массовое получение групп пользовательских реквизитов.
        /// </summary>
        /// <param name="request">Параметры.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат операции.</returns>
        public Task<OperationResult<IList<Group>>> BatchGetAsync(BatchGetRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // The factory method here is named without the Request suffix used elsewhere.
            return sender.SendAsync<IList<Group>>(factory.BatchGetUserGroups(request, sessionId), RequestStrategy.Forking2, log, timeout);
        }
    }
}
