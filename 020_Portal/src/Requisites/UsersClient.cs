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
    /// Same layout as UserGroupsClient, but the sender is held through its interface.
    /// </summary>
    internal class UsersClient : IUsersClient, ICoreUsersClient
    {
        private readonly UsersRequestFactory factory;
        private readonly IClusterClientRequestSender sender;
        private readonly ILog log;

        internal UsersClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new UsersRequestFactory(settings.AuthProvider);
            // Built exactly like the group client's sender; both must point at the Requisites
            // handler so service errors are mapped the same way.
            sender = new ClusterClientRequestSender(
                clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Requisites),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// Создает пользовательские реквизиты.
        /// </summary>
        /// <param name="user">Данные.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат операции.</returns>
        public Task<OperationResult> CreateAsync(User user, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.CreateUserRequest(user, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Возвращает реквизиты пользователя по его id.
        /// </summary>
        /// <param name="userId">Id пользователя.</param>
        /// <param name="ignoreDeletedFlag">Признак игнорирования флага удаления.</param>
        /// <param name="ignoreAliasHandling">Признак использования 301 редиректа для устаревших идентификаторов.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Реквизиты пользователя.</returns>
        public Task<OperationResult<User>> GetAsync(Guid userId, bool? ignoreDeletedFlag = false, bool? ignoreAliasHandling = false,
            TimeSpan? timeout = null, string sessionId = null)
        {
            // Both flags are nullable and default to false; they go into the request as given,
            // including null.
            var request = new GetUserRequest
                {UserId = userId, IgnoreDeletedFlag = ignoreDeletedFlag, IgnoreAliasHandling = ignoreAliasHandling};
            // The lookup forks with Forking3, as other reads by id do.
            return sender.SendAsync<User>(factory.GetUserRequest(request, sessionId), RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Поиск по пользователям.
        /// </summary>
        /// <param name="request">Параметры поиска.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <param name="ignoreDeletedFlag">Признак игнорирования флага удаления.</param>
        /// <returns>Результат поиска.</returns>
        public Task<OperationResult<SearchResponse<User>>> SearchAsync(SearchRequest request, TimeSpan? timeout = null, string sessionId = null, bool? ignoreDeletedFlag = false)
        {
            // The deleted flag here is handed to the factory separately from the search request
            // rather than placed inside it.
            return sender.SendAsync<SearchResponse<User>>(factory.SearchUsersRequest(request, ignoreDeletedFlag, sessionId), RequestStrategy.Forking2, log, timeout);
        }

        /// <summary>
        /// Обновляет пользовательские реквизиты.
        /// </summary>
        /// <param name="request">Параметры.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат обновления.</returns>
        public Task<PatchResult> PatchAsync(PatchUserRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // The user patch uses Sequential1, while the group patch uses Sequential2.
            return sender.SendAsync(factory.PatchUserRequest(request, sessionId), RequestStrategy.Sequential1,
                PatchResultFactory.Instance, PatchResponseMapper.Instance, log, timeout);
        }

        /// <summary>
        /// Помечает пользовательские реквизиты как удаленные с восстановлением.
        /// </summary>
        /// <param name="userId">Id пользователя.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат операции.</returns>
        public Task<OperationResult> DeleteAsync(Guid userId, TimeSpan? timeout = null, string sessionId = null)
        {
            // Soft delete, permanent delete and restore all go through Sequential1.
            return sender.SendAsync(factory.DeleteUserRequest(userId, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        /// <summary>
        /// Помечает пользовательские реквизиты как удаленные без возможности восстановления или добавления новых реквизитов с указанным id.
        /// </summary>
        /// <param name="userId">Id пользователя.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат операции.</returns>
        public Task<OperationResult> DeletePermanentlyAsync(Guid userId, TimeSpan? timeout = null, string sessionId = null)
        {
            // The doc states this blocks both restoring and re-creating under the same id, so it
            // cannot be undone through RestoreAsync.
            return sender.SendAsync(factory.DeleteUserPermanentlyRequest(userId, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        /// <summary>
        /// Восстанавливает пользовательские реквизиты по id.
        /// </summary>
        /// <param name="userId">Id пользователя.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат операции.</returns>
        public Task<OperationResult> RestoreAsync(Guid userId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.RestoreUserRequest(userId, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        /// <summary>
        /// Объединяет пользовательские реквизиты по всем пользователям с указанными логином или email. 
        /// </summary>
        /// <param name="request">Параметры.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат операции.</returns>
        public Task<MergeUsersResult> MergeAsync(MergeUsersRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // Merge uses its own mapper so that a 409 carries the conflict details instead of
            // failing.
            return sender.SendAsync(factory.MergeUsersRequest(request, sessionId), RequestStrategy.Sequential1,
                MergeUsersResultFactory.Instance, MergeUsersResponseMapper.Instance, log, timeout);
        }

        /// <summary>
        /// Проверяет, объединение реквизитов без непосредственного обновления данных в хранилище.
        /// </summary>
        /// <param name="request">Параметры.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат операции.</returns>
        public Task<MergeUsersResult> CheckMergeAsync(MergeUsersRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
              // Uses the same result factory and mapper as MergeAsync, so a dry run reports
              // conflicts in exactly the same form.
              return sender.SendAsync(factory.CheckMergeUsersRequest(request, sessionId), RequestStrategy.Sequential1,
                MergeUsersResultFactory.Instance, MergeUsersResponseMapper.Instance, log, timeout);
        }

        /// <summary>
        /// Возвращает реквизиты пользователей по их id. 
        /// </summary>
        /// <param name="request">Параметры.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат операции.</returns>
        public Task<OperationResult<IList<User>>> BatchGet(BatchGetCustomizableRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
          // Batch read uses Forking2, like search.
          return sender.SendAsync<IList<User>>(factory.BatchGetUsersRequest(request, sessionId), RequestStrategy.Forking2, log, timeout);  
        }

        /// <summary>
        /// Добавляет в произвольное поле запроса данные.
        /// </summary>
        /// <param name="request">Данные.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат операции.</returns>
        public Task<PatchResult> AppendToUser(Portal.DataModel.Requisites.Requests.Append.AppendToUserRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // Append and remove return PatchResult through the patch mapper, so a 412 also
            // surfaces as a filter rejection here.
            return sender.SendAsync(factory.AppendToUserRequest(request, sessionId), RequestStrategy.Sequential1,
                PatchResultFactory.Instance, PatchResponseMapper.Instance, log, timeout);
        }

        /// <summary>
        /// Удаляет из произвольных полей запроса данные.
        /// </summary>
        /// <param name="request">Данные.</param>
        /// <param name="timeout">Таймаут, который будет использоваться для выполнения запроса вместо значения, указанного в настройках клиента.</param>
        /// <param name="sessionId">Идентификатор сессии, в рамках которой происходит работа с сервисом Requisites. Если не задан будет взят sessionId своего сервиса.</param>
        /// <returns>Результат операции.</returns>
        public Task<PatchResult> RemoveFromUser(Portal.DataModel.Requisites.Requests.Remove.RemoveFromUserRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.RemoveFromUserRequest(request, sessionId), RequestStrategy.Sequential1,
                PatchResultFactory.Instance, PatchResponseMapper.Instance, log, timeout);
        }
    }
}
