/*
 * Declares asynchronous role calls: fetching one role or a service's roles, adding, patching and
 * deleting a role, and two role searches. Every call takes an optional timeout and session id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Portal.DataModel.CerberusV2;

namespace Portal.CerberusV2
{
	public interface IRolesClient
	{
		Task<OperationResult<BaseRole>> GetRole(GetRoleRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<IList<BaseRole>>> GetServiceRoles(GetServiceRolesRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> AddRole(AddRoleRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> PatchRole(PatchRoleRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> DeleteRole(DeleteRoleRequest request, TimeSpan? timeout = null, string sessionId = null);
		/// <summary>
		/// The fully qualified name pins SearchResponse to the Portal.DataModel.Cerberus namespace,
		/// since several imported namespaces are in scope here.
		/// </summary>
		Task<OperationResult<Portal.DataModel.Cerberus.SearchResponse<RolePermissions>>> SearchAsync(SearchRolesWithPermittedObjectsRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<Portal.DataModel.Cerberus.SearchResponse<BaseRole>>> SearchByPrefixAsync(SearchRolesByPrefixRequest request, TimeSpan? timeout = null, string sessionId = null);
	}
}
