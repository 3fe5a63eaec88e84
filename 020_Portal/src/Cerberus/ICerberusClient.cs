/*
 * Declares the Cerberus entry point, which exposes sub-clients for management and access checks
 * alongside older check methods kept as obsolete members. Callers reach the newer API through
 * ManagementV2 and Check. The other members compile with warnings, and each message names its
 * Check replacement.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.CerberusV2;
using Portal.DataModel.Cerberus;

namespace Portal.Cerberus
{
    public interface ICerberusClient
    {
        /// <summary>
        /// ManagementV2 below is qualified with its namespace because Portal.Cerberus and
        /// Portal.CerberusV2 both define an IManagementClient, and inside this namespace the
        /// unqualified name binds to the Portal.Cerberus one.
        /// </summary>
        [Obsolete("Используйте ManagementV2")]
        IManagementClient Management { get; }

        /// <summary>
        /// Управление Cerberus2
        /// </summary>
        CerberusV2.IManagementClient ManagementV2 { get; }

        /// <summary>
        /// Проверка доступов в Cerberus2
        /// </summary>
        ICheckClient Check { get; }

        /// <summary>
        /// CheckAccess wraps its response in an OperationResult, while CheckAccessV2 and the
        /// remaining checks return their own result types directly.
        /// </summary>
        [Obsolete("Используйте Check.CheckRolesAsync. Поддержка этого метода будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<CheckAccessResponse>> CheckAccess(CheckAccessRequest request, TimeSpan? timeout = null);

        [Obsolete("Используйте Check.CheckRolesAsync. Поддержка этого метода будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<CheckAccessResult> CheckAccessV2(CheckAccessRequest request, TimeSpan? timeout = null);

        [Obsolete("Используйте Check.CheckObjectsAsync с объектом Object.Root. Поддержка этого метода будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<CheckOperationsResult> CheckOperations(CheckOperationsRequest request, TimeSpan? timeout = null);

        [Obsolete("Используйте Check.CheckObjectsAsync. Поддержка этого метода будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<CheckObjectsResult> CheckObjects(CheckObjectsRequest request, TimeSpan? timeout = null);

        /// <summary>
        /// These Subject request overloads mirror the three checks above and share their names, so
        /// overload resolution picks a method by request type.
        /// </summary>
        [Obsolete("Используйте Check.CheckRolesAsync. Поддержка этого метода будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<CheckAccessResult> CheckAccess(CheckSubjectAccessRequest request, TimeSpan? timeout = null);

        [Obsolete("Используйте Check.CheckObjectsAsync с объектом Object.Root. Поддержка этого метода будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<CheckOperationsResult> CheckOperations(CheckSubjectOperationsRequest request, TimeSpan? timeout = null);

        [Obsolete("Используйте Check.CheckObjectsAsync. Поддержка этого метода будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<CheckObjectsResult> CheckObjects(CheckSubjectObjectsRequest request, TimeSpan? timeout = null);
    }
}
