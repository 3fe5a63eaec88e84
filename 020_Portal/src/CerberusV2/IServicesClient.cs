/*
 * Declares asynchronous management of services and what belongs to each service: the service
 * configuration itself, its operations and its admins. Services are addressed by name for get and
 * delete and by request objects elsewhere, while operations and admins use request objects
 * throughout. Each call accepts an optional timeout and session id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.DataModel.Cerberus;
using Portal.DataModel.Cerberus.Entities;
using Portal.Common;

namespace Portal.CerberusV2 {
	public interface IServicesClient {
		/// <summary>
		/// GetService and DeleteService take the bare service name rather than a request object,
		/// and GetServicesList takes no input beyond the timeout and session id.
		/// </summary>
		Task<OperationResult<ServiceConfiguration>> GetService(string serviceName, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<IList<ServiceConfiguration>>> GetServicesList(TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> AddService(AddServiceRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> PatchService(PatchServiceRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> DeleteService(string serviceName, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> CreateOperation(CreateOperationRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<IList<Operation>>> GetOperations(GetOperationsRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> UpdateOperation(UpdateOperationRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> DeleteOperation(DeleteOperationRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<GetServiceAdminsResponse>> GetAdmins(GetServiceAdminsRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> AddAdmin(AddServiceAdminRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> RemoveAdmin(RemoveServiceAdminRequest request, TimeSpan? timeout = null, string sessionId = null);
	}
}
