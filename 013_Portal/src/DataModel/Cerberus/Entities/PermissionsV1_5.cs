using System.Collections.Generic;

namespace Portal.DataModel.Cerberus.Entities
{
    /// <summary>
    /// Older wire shape that carries only the allowed operations list.
    /// </summary>
    internal class PermissionsV1_3
    {
        /// <summary>
        /// Разрешенные сервисные операции
        /// </summary>
        public List<string> AllowedOperations { get; set; }
    }

    /// <summary>
    /// Older wire shape that still uses the ServicePermissions and ServiceJobs names. Its lists
    /// default to empty like Permissions.
    /// </summary>
    internal class PermissionsV1_5
    {
        /// <summary>
        /// Разрешенные сервисные операции
        /// </summary>
        public List<string> ServicePermissions { get; set; } = new List<string>(0);

        /// <summary>
        /// Разрешенные сервисные группы операций
        /// </summary>
        public List<string> ServiceJobs { get; set; } = new List<string>(0);

        /// <summary>
        /// Права доступа на объекты
        /// </summary>
        public List<ServiceObjectPermissionsV1_5> ObjectPermissions { get; set; } = new List<ServiceObjectPermissionsV1_5>(0);
    }
}
