/*
 * Result holding a list of allowed operation names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus
{
    public class CheckOperationsResponse 
    {
        public IList<string> AllowedOperations { get; set; }
    }
}
