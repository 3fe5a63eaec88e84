/*
 * Holds a list of operation names; it is marked obsolete in favour of OperationsGroupOperations.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus.Entities
{
    [System.Obsolete("Используйте OperationsGroupOperations")]
    public class JobOperations
    {
        public List<string> Operations { get; set; }
    }
}
