/*
 * Permissions for one named object: its allowed operations and its operation groups. It is read
 * through ObjectPermissionsCollectionConverter, which fills the obsolete AllowedJobs from
 * AllowedOperationsGroups after reading.
 */
using System.Collections.Generic;
using Portal.DataModel.Cerberus.Utilities;
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus.Entities
{
    [JsonConverter(typeof(ObjectPermissionsCollectionConverter))]
    public class ObjectPermissionsCollection
    {
        public string ObjectName { get; set; }
        public List<string> AllowedOperations { get; set; }
        
        /// <summary>
        /// @deprecated
        /// Для получения разрешённых групп операций используйте <see cref="AllowedOperationsGroups"/>
        /// </summary>
        [JsonIgnore]
        [System.Obsolete("Для получения разрешённых групп операций используйте AllowedOperationsGroups")]
        public Dictionary<string, JobOperations> AllowedJobs { get; set; }

        /// <summary>
        /// Each group name maps to a JSON object that the active serializer turns into
        /// OperationsGroupOperations. AllowedJobs is skipped in JSON.
        /// </summary>
        [JsonConverter(typeof(DictionaryStringObjectConverter<OperationsGroupOperations>))]
        public Dictionary<string, OperationsGroupOperations> AllowedOperationsGroups { get; set; }
    }
}
