/*
 * Declares asynchronous calls that read permissions for one role or principal, read them in
 * batches, set them, or read cumulative permissions for a principal. Every call returns an
 * OperationResult and accepts an optional timeout and session id.
 */
using System;
using System.Threading.Tasks;
using Portal.DataModel.CerberusV2;
using Portal.Common;

namespace Portal.CerberusV2
{
	public interface IPermissionsClient
	{
		/// <summary>
		/// GetAsync is overloaded on the request type, so the argument's static type picks between
		/// the role lookup and the principal lookup.
		/// </summary>
		Task<OperationResult<GetPermissionsPesponse>> GetAsync(GetRolePermissionsRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<GetPermissionsPesponse>> GetAsync(GetPrincipalPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<GetRolesPermissionsBatchResponse>> BatchGetAsync(GetRolesPermissionsBatchRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<GetPrincipalsPermissionsBatchResponse>> BatchGetAsync(GetPrincipalsPermissionsBatchRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> SetAsync(SetPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<GetCumulativePermissionsResponse>> GetCumulativeAsync(GetPrincipalPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null);
	}
}
