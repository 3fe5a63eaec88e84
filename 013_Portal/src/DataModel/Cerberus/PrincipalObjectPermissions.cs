/*
 * Describes which objects a principal may act on, with which operations and which operations
 * groups. PermittedObject is serialized through PermittedObjectConverter. Its obsolete AllowedJobs
 * dictionary is marked JsonIgnore, while AllowedOperationsGroups goes through
 * DictionaryStringObjectConverter. The internal V1_5 types keep AllowedJobs as an ordinary
 * serialized dictionary and have no operations-groups member.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Portal.DataModel.Cerberus.Entities;
using Portal.DataModel.Cerberus.Utilities;

namespace Portal.DataModel.Cerberus
{
    public class PrincipalObjectPermissions
    {
        public PrincipalInfo Principal { get; set; }

        public List<PermittedObject> PermittedObjects { get; set; }
    }

    [JsonConverter(typeof(PermittedObjectConverter))]
    public class PermittedObject
    {
        public string ObjectName { get; set; }

        public List<string> AllowedOperations { get; set; }

        [Obsolete("Используйте AllowedOperationsGroups. Наполнение этих коллекцй совпадает")]
        [JsonIgnore]
        public Dictionary<string, JobOperations> AllowedJobs { get; set; }

        [JsonConverter(typeof(DictionaryStringObjectConverter<OperationsGroupOperations>))]
        public Dictionary<string, OperationsGroupOperations> AllowedOperationsGroups { get; set; }
    }


    internal class PrincipalObjectPermissionsV1_5
    {
        public PrincipalInfo Principal { get; set; }

        public List<PermittedObjectV1_5> PermittedObjects { get; set; }
    }

    internal class PermittedObjectV1_5
    {
        public string ObjectName { get; set; }

        public List<string> AllowedOperations { get; set; }

        /// <summary>
        /// Here AllowedJobs has no JsonIgnore, so default Json.NET serialization reads and writes
        /// it.
        /// </summary>
        public Dictionary<string, JobOperations> AllowedJobs { get; set; }
    }
}
