/*
 * Names an operations group together with the operation names it contains; both are fixed at
 * construction.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class OperationsGroupOperations
    {
        public OperationsGroupOperations(string name, List<string> operations)
        {
            Name = name;
            Operations = operations;
        }

        public string Name { get; }

        public List<string> Operations { get; }
    }
}
