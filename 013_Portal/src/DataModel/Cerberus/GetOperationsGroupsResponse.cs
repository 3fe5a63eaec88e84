/*
 * Response wrapping a list of OperationsGroup entries.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus
{
    public class GetOperationsGroupsResponse
    {
        public List<OperationsGroup> OperationsGroups { get; set; }
    }
}
