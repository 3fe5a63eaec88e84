/*
 * Declares the asynchronous create, read, update and delete calls for operations groups. Each call
 * takes one request object plus an optional timeout and session id, and only the read call carries
 * a typed payload in its result.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.Cerberus;

namespace Portal.CerberusV2 {
	public interface IOperationsGroupsClient {
		Task<OperationResult> CreateOperationsGroup(CreateOperationsGroupRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<GetOperationsGroupsResponse>> GetOperationsGroups(GetOperationsGroupsRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> UpdateOperationsGroup(UpdateOperationsGroupRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> DeleteOperationsGroup(DeleteOperationsGroupRequest request, TimeSpan? timeout = null, string sessionId = null);
	}
}
