using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus.Entities
{
    /// <summary>
    /// Permissions on one named object. AllowedJobs is an alias of AllowedOperationsGroups, so only
    /// the latter is serialized.
    /// </summary>
    public class ServiceObjectPermissions
    {
        /// <summary>
        /// Имя объекта, на который назначаются права
        /// </summary>
        public string ObjectName { get; set; }

        /// <summary>
        /// Разрешенные операции
        /// </summary>
        public List<string> AllowedOperations { get; set; }

        /// <summary>
        /// Разрешенные группы операций
        /// </summary>
        [Obsolete("Используйте AllowedOperationsGroups. AllowedJobs проксирует его значение.")]
        [JsonIgnore]
        public List<string> AllowedJobs
        {
            // Both names refer to one list. Assigning through either one replaces the same list.
            get => this.AllowedOperationsGroups;
            set => this.AllowedOperationsGroups = value;
        }

        /// <summary>
        /// Разрешенные группы операций
        /// </summary>
        public List<string> AllowedOperationsGroups { get; set; }
    }

    /// <summary>
    /// Older wire shape for object permissions that still uses the AllowedJobs name.
    /// </summary>
    internal class ServiceObjectPermissionsV1_5
    {
        public string ObjectName { get; set; }

        public List<string> AllowedOperations { get; set; }

        public List<string> AllowedJobs { get; set; }
    }
}
