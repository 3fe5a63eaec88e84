/*
 * Internal permissions shape in which operation groups are read directly into AllowedJobs, a map
 * from names to JobOperations.
 */
using System.Collections.Generic;
using Portal.DataModel.Cerberus.Utilities;
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus.Entities
{
    internal class ObjectPermissionsCollectionV1_5
    {
        public string ObjectName { get; set; }
        public List<string> AllowedOperations { get; set; }
        
        public Dictionary<string, JobOperations> AllowedJobs { get; set; }
    }
}
