/*
 * Holds a single list of allowed operation names and nothing else.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus.Entities
{
    public class ObjectPermissions
    {
        public List<string> AllowedOperations { get; set; }
    }
}
