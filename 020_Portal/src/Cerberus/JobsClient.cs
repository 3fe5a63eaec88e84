/*
 * Exposes jobs as a renamed view of operations groups. Each call copies its request field by field
 * into the matching operations-group request and forwards it to an OperationsGroupsClient built
 * from the same settings and cluster-client factory. Create, update and delete return the inner
 * task unchanged, so results, timeouts and session ids pass straight through. Only GetJobs awaits
 * the inner call and reshapes the reply into Job objects.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.Cerberus;

namespace Portal.Cerberus
{
    internal class JobsClient : IJobsClient
    {
        /// <summary>
        /// Created in the constructor and private to this instance. It is a different object from
        /// the one ManagementClient.OperationsGroups returns.
        /// </summary>
        private readonly IOperationsGroupsClient innerClient;

        internal JobsClient(ClientSettings settings, ClientEx.Common.ClusterClient.IClusterClientFactory clusterClientFactory)
        {
            innerClient = new OperationsGroupsClient(settings, clusterClientFactory);
        }
        
        public Task<OperationResult> CreateJob(CreateJobRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return innerClient.CreateOperationsGroup(
                new CreateOperationsGroupRequest
                {
                    Name = request.Name,
                    Service = request.Service,
                    Operations = request.Operations,
                    Description = request.Description
                }, timeout, sessionId);
        }

        public async Task<OperationResult<GetJobsResponse>> GetJobs(GetJobsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            var result = await innerClient.GetOperationsGroups(
                    new GetOperationsGroupsRequest {Service = request.Service}, timeout, 
                    sessionId: sessionId)
                .ConfigureAwait(false);

            // On failure the inner result is wrapped with a null response, so callers must check
            // success before reading Response.
            if (!result.IsSuccessful())
                return new OperationResult<GetJobsResponse>(result, null);
            
            // Service is copied from the request, not from the groups, so each Job carries the
            // service that was queried. An empty group list yields an empty Jobs list.
            var response = new GetJobsResponse
            {
                Jobs = result.Response.OperationsGroups.Select(group =>
                    new Job
                    {
                        Service = request.Service,
                        Name = group.Name,
                        Description = group.Description,
                        Operations = group.Operations
                    }).ToList()
            };
                
            // The success result is rebuilt with a fixed status code of 200 instead of reusing the
            // inner result's code.
            return OperationResult<GetJobsResponse>.CreateSuccessful(200, response);
        }

        public Task<OperationResult> UpdateJob(UpdateJobRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // Operations change incrementally: AppendOperations and RemoveOperations pass through
            // as two separate lists, not as a replacement set.
            return innerClient.UpdateOperationsGroup(
                new UpdateOperationsGroupRequest
                {
                    Service = request.Service,
                    Name = request.Name,
                    Description = request.Description,
                    AppendOperations = request.AppendOperations,
                    RemoveOperations = request.RemoveOperations
                },
                timeout,
                sessionId);
        }

        public Task<OperationResult> DeleteJob(DeleteJobRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // A job is identified by service plus name, and only those two fields are sent for
            // deletion.
            return innerClient.DeleteOperationsGroup(
                new DeleteOperationsGroupRequest
                {
                    Service = request.Service,
                    Name = request.Name
                }, timeout, sessionId);
        }
    }
}
