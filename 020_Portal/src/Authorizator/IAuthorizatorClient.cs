using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Portal.Common;
using Portal.DataModel.Authorizator;

namespace Portal.Authorizator
{
    /// <summary>
    /// Client contract for the access service. Every call takes an optional timeout and session id,
    /// and the asynchronous calls report their outcome through an OperationResult.
    /// </summary>
    public interface IAuthorizatorClient
    {
        /// <summary>
        /// Event reads are reached through this separate client and not through methods on this
        /// interface.
        /// </summary>
        IAuthorizatorEventsClient Events { get; }
        /// <summary>
        /// Отдает разрешения на объект.
        /// </summary>
        [ItemNotNull]
        Task<OperationResult<AuthorizatorAccessLevel>> GetPermissionsAsync([NotNull] Identifier objectId, TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Отдает разрешения у субъекта на объект.
        /// </summary>
        [ItemNotNull]
        Task<OperationResult<AuthorizatorAccessLevel>> GetPermissionsAsync([NotNull] Identifier subjectId, [NotNull] Identifier objectId,
            TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Отдает доступы для набора объектов.
        /// </summary>
        /// <param name="objectIds">Набор идентификаторов объектов.</param>
        /// <param name="timeout">Таймаут выполнения запроса.</param>
        /// <param name="sessionId">Сессия.</param>
        [ItemNotNull]
        Task<OperationResult<OptionalPermissionResult[]>> BatchGetPermissionsAsync([NotNull] Identifier[] objectIds, TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Устанавливает разрешения для субъекта на объект.
        /// </summary>
        [ItemNotNull]
        Task<OperationResult> SetPermissionsAsync([NotNull] Identifier subjectId, [NotNull] Identifier objectId,
            AuthorizatorAccessLevel accessLevel, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Удаляет разрешения субъекта на объект.
        /// </summary>
        [ItemNotNull]
        Task<OperationResult> DeletePermissionsAsync([NotNull] Identifier subjectId, [NotNull] Identifier objectId, TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Привязывает объект к контейнеру.
        /// </summary>
        [ItemNotNull]
        Task<OperationResult> BindAsync([NotNull] Identifier containerId, [NotNull] Identifier objectId, TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Отвязывает объект от контейнера.
        /// </summary>
        [ItemNotNull]
        Task<OperationResult> UnbindAsync([NotNull] Identifier containerId, [NotNull] Identifier objectId, TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Отдает родительские контейнеры объекта.
        /// </summary>
        [ItemNotNull]
        Task<OperationResult<Identifier[]>> GetContainersAsync([NotNull] Identifier objectId, TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Привязать объект к контейнеру.
        /// </summary>
        [ItemNotNull]
        Task<OperationResult> CreateObjectAsync([NotNull] Identifier objectId, [NotNull] Identifier containerId, TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Привязать объект к RootContainer.
        /// </summary>
        [ItemNotNull]
        Task<OperationResult> CreateObjectAsync([NotNull] Identifier objectId, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Отвязать объект от контейнеров.
        /// </summary>
        [ItemNotNull]
        Task<OperationResult> DeleteObjectAsync([NotNull] Identifier objectId, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Мигрировать дерево контейнеров из одного объекта в другой.
        /// </summary>
        [ItemNotNull]
        Task<OperationResult> MigrateObjectAsync([NotNull] Identifier objectId, [NotNull] Identifier newObjectId, TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Создает/удаляет администратора.
        /// </summary>
        [ItemNotNull]
        Task<OperationResult> CreateAdminAsync([NotNull] Identifier subjectId, AuthorizatorAccessLevel level, AuthorizatorObjectType objectType = AuthorizatorObjectType.Unknown, TimeSpan? timeout = null, string sessionId = null);
        /// <summary>
        /// The level and object type must match the ones used in CreateAdminAsync. The object type
        /// defaults to Undefined in both calls.
        /// </summary>
        [ItemNotNull]
        Task<OperationResult> DeleteAdminAsync([NotNull] Identifier subjectId, AuthorizatorObjectType objectType = AuthorizatorObjectType.Unknown, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Unlike the other calls, this one has neither NotNull on the subject nor ItemNotNull on
        /// the task, so callers should not assume either.
        /// </summary>
        Task<OperationResult<AuthorizatorAccessLevel>> GetAdminPermissionsAsync(Identifier subjectId, AuthorizatorObjectType objectType = AuthorizatorObjectType.Unknown, TimeSpan? timeout = null, string sessionId = null);
        /// <summary>
        /// Метод для получения всех прав, связанных с указанным идентификатором субъекта.
        /// </summary>
        /// <param name="subjectId">Идентификатор субъекта</param>
        /// <param name="timeout">Максимальное время, в течение которого ожидается ответ от запроса</param>
        /// <param name="sessionId">Идентификатор сессии</param>
        [ItemNotNull]
        Task<OperationResult<PermissionsCollection>> GetAllPermissionsAsync([NotNull] Identifier subjectId, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Метод для получения всех прав, связанных с указанным идентификатором субъекта.
        /// </summary>
        /// <param name="subject">Идентификатор субъекта</param>
        /// <param name="timeout">Максимальное время, в течение которого ожидается ответ от запроса</param>
        /// <param name="sessionId">Идентификатор сессии</param>
        [ItemNotNull]
        Task<OperationResult<AdminPermission[]>> GetAllAdminPermissionsAsync(Identifier subject, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Метод для получения администраторов с указанным типом объекта и минимальным уровнем доступа.
        /// </summary>
        /// <param name="objectType">Тип объекта</param>
        /// <param name="minimalLevel">Минимальный уровень доступа</param>
        /// <param name="timeout">Максимальное время, в течение которого ожидается ответ от запроса</param>
        /// <param name="sessionId">Идентификатор сессии</param>
        [ItemNotNull]
        Task<OperationResult<Identifier[]>> GetAdminsAsync(AuthorizatorObjectType objectType = AuthorizatorObjectType.Unknown,
                                                           AuthorizatorAccessLevel minimalLevel = AuthorizatorAccessLevel.ReadWrite,
                                                           TimeSpan? timeout = null, string sessionId = null);
    }
}
