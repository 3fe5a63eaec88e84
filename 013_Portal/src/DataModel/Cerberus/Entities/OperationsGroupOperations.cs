/*
 * Holds a list of operation names for one operations group.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus.Entities
{
    public class OperationsGroupOperations
    {
        public List<string> Operations { get; set; }
    }
}
