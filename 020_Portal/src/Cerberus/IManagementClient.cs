/*
 * Declares the obsolete Cerberus management hub. It holds no calls of its own, only get-only
 * properties, and each property returns a sub-client for one management area. Every property's
 * Obsolete message names the ManagementV2 module that replaces it. Callers reach it through
 * ICerberusClient.Management.
 */
using System;

namespace Portal.Cerberus
{
    [Obsolete("Используйте Portal.CerberusV2.IManagementClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
    public interface IManagementClient
    {
        [Obsolete("Используйте Services из модуля ManagementV2. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        IServicesClient Services { get; }

        [Obsolete("Используйте Roles из модуля ManagementV2. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        IRolesClient Roles { get; }

        /// <summary>
        /// Users has no single replacement; its message splits it between Assignments and
        /// Principals in ManagementV2.
        /// </summary>
        [Obsolete("Используйте Assignments и Principals из модуля ManagementV2. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        IUsersClient Users { get; }

        /// <summary>
        /// Three constraint properties coexist, one per client interface generation, and all three
        /// point to the single Constraints module of ManagementV2.
        /// </summary>
        [Obsolete("Используйте Constraints из модуля ManagementV2. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        IConstraintsClient Constraints { get; }

        [Obsolete("Используйте Constraints из модуля ManagementV2. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        IConstraintsClientV2 ConstraintsV2 { get; }

        [Obsolete("Используйте Constraints из модуля ManagementV2. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        IConstraintsClientV2_1 ConstraintsV2_1 { get; }
  
        [Obsolete("Используйте Permissions из модуля ManagementV2. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        IPermissionsClient Permissions { get; }

        [Obsolete("Используйте Objects из модуля ManagementV2. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        IObjectsClient Objects { get; }

        [Obsolete("Используйте Principals из модуля ManagementV2. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        IPrincipalsClient Principals { get; }

        [Obsolete("Используйте Assignments из модуля ManagementV2. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        IAssignmentsClient Assignments { get; }

        /// <summary>
        /// Jobs and OperationsGroups both point to OperationsGroups in ManagementV2, matching
        /// IJobsClient's messages that Job is the former name of OperationsGroup.
        /// </summary>
        [Obsolete("Используйте OperationsGroups из модуля ManagementV2. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        IJobsClient Jobs { get; }

        [Obsolete("Используйте OperationsGroups из модуля ManagementV2. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        IOperationsGroupsClient OperationsGroups { get; }
    }
}
