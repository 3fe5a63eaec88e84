/*
 * Response wrapping a list of Job entries.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus
{
    public class GetJobsResponse
    {
        public List<Job> Jobs { get; set; }
    }
}
