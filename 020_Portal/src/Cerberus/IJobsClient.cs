/*
 * Declares an obsolete job client with create, list, update and delete calls, each taking its own
 * request type; only the list call returns data, as a GetJobsResponse.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.Cerberus;
namespace Portal.Cerberus
{
    [Obsolete("Используйте Portal.CerberusV2.IOperationsGroupsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
    public interface IJobsClient
    {
        /// <summary>
        /// Each member's Obsolete message names its counterpart in
        /// Portal.CerberusV2.IOperationsGroupsClient and states that Job was renamed to
        /// OperationsGroup.
        /// </summary>
        [Obsolete("Используйте Portal.CerberusV2.IOperationsGroupsClient.CreateOperationsGroup. Job была переименована в OperationsGroup.")]
        Task<OperationResult> CreateJob(CreateJobRequest request, TimeSpan? timeout = null, string sessionId = null);

        [Obsolete("Используйте Portal.CerberusV2.IOperationsGroupsClient.GetOperationsGroups. Job была переименована в OperationsGroup.")]
        Task<OperationResult<GetJobsResponse>> GetJobs(GetJobsRequest request, TimeSpan? timeout = null, string sessionId = null);

        [Obsolete("Используйте Portal.CerberusV2.IOperationsGroupsClient.UpdateOperationsGroup. Job была переименована в OperationsGroup.")]
        Task<OperationResult> UpdateJob(UpdateJobRequest request, TimeSpan? timeout = null, string sessionId = null);

        [Obsolete("Используйте Portal.CerberusV2.IOperationsGroupsClient.DeleteOperationsGroup. Job была переименована в OperationsGroup.")]
        Task<OperationResult> DeleteJob(DeleteJobRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}
