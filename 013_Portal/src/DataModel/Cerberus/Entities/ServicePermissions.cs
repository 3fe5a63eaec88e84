using Newtonsoft.Json;
using Portal.DataModel.Cerberus.Utilities;
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus.Entities
{
    /// <summary>
    /// The whole type goes through ServicePermissionsConverter. Plain attribute handling on the
    /// members may not apply here.
    /// </summary>
    [JsonConverter(typeof(ServicePermissionsConverter))]
    public class ServicePermissions
    {
        /// <summary>
        /// Разрешенные операции
        /// </summary>
        public List<string> AllowedOperations { get; set; }

        /// <summary>
        /// Разрешенные группы операций
        /// </summary>
        [Obsolete("Используйте AllowedOperationsGroups. Jobs были переименованы в OperationsGroup")]
        [JsonIgnore]
        public Dictionary<string, JobOperations> AllowedJobs { get; set; }

        /// <summary>
        /// Разрешенные группы операций и их содержимое
        /// </summary>
        [JsonConverter(typeof(DictionaryStringObjectConverter<OperationsGroupOperations>))]
        public Dictionary<string, OperationsGroupOperations> AllowedOperationsGroups { get; set; }
    }

    /// <summary>
    /// Older wire shape in which operation groups are keyed under AllowedJobs.
    /// </summary>
    internal class ServicePermissionsV1_5
    {
        /// <summary>
        /// Разрешенные операции
        /// </summary>
        public List<string> AllowedOperations { get; set; }

        /// <summary>
        /// Разрешенные группы операций и их содержимое
        /// </summary>
        public Dictionary<string, JobOperations> AllowedJobs { get; set; }
    }
}
