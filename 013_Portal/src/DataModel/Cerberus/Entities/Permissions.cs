using Newtonsoft.Json;
using Portal.DataModel.Cerberus.Utilities;
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus.Entities
{
    /// <summary>
    /// Permission set returned for a principal. Every list starts empty rather than null, so a
    /// payload that omits a field leaves an empty list.
    /// </summary>
    public class Permissions
    {
        /// <summary>
        /// Разрешенные сервисные операции
        /// </summary>
        [Obsolete("Используйте ServiceOperations. ServicePermissions проксирует его значение.")]
        [JsonIgnore]
        public List<string> ServicePermissions
        {
            // Alias of ServiceOperations. It is JsonIgnore'd so the value is serialized once,
            // under the new name only.
            get => this.ServiceOperations;
            set => this.ServiceOperations = value;
        }

        /// <summary>
        /// Разрешенные сервисные группы операций
        /// </summary>
        [Obsolete("Используйте ServiceOperationsGroups. ServiceJobs проксирует его значение.")]
        [JsonIgnore]
        public List<string> ServiceJobs
        {
            // Alias of ServiceOperationsGroups. Reads and writes go to the same list, so callers
            // of either name share state.
            get => this.ServiceOperationsGroups;
            set => this.ServiceOperationsGroups = value;
        }

        /// <summary>
        /// Разрешенные сервисные операции
        /// </summary>
        public List<string> ServiceOperations { get; set; } = new List<string>(0);

        /// <summary>
        /// Разрешенные сервисные группы операций
        /// </summary>
        public List<string> ServiceOperationsGroups { get; set; } = new List<string>(0);

        /// <summary>
        /// Права доступа на объекты
        /// </summary>
        public List<ServiceObjectPermissions> ObjectPermissions { get; set; } = new List<ServiceObjectPermissions>(0);
    }
}
