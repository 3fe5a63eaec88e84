/*
 * Declares asynchronous searches over principals, overloaded by request type so that each request
 * shape yields its own result element type: assignments, permissions, permitted objects or rights.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.CerberusV2;

namespace Portal.CerberusV2
{
	public interface IPrincipalsClient
	{
		Task<OperationResult<SearchResponse<PrincipalAssignments>>> SearchAsync(SearchPrincipalsWithAssignmentRequest request, TimeSpan? timeout = null, string sessionId = null);
		/// <summary>
		/// The query search is the only one whose result is not wrapped in the generic
		/// SearchResponse.
		/// </summary>
		Task<OperationResult<SearchPrincipalsByQueryResponse>> SearchAsync(SearchPrincipalsByQueryRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<SearchResponse<PrincipalInfo>>> SearchAsync(SearchPrincipalsWithPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<SearchResponse<PrincipalPermissions>>> SearchAsync(SearchPrincipalsWithPermittedObjectsRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<SearchResponse<PrincipalWithRights>>> SearchAsync(SearchPrincipalsWithRightsRequest request, TimeSpan? timeout = null, string sessionId = null);
		/// <summary>
		/// CountAsync shares its request type with the rights search but returns
		/// PrincipalWithRightsCount elements inside the same search response wrapper.
		/// </summary>
		Task<OperationResult<SearchResponse<PrincipalWithRightsCount>>> CountAsync(SearchPrincipalsWithRightsRequest request, TimeSpan? timeout = null, string sessionId = null);
	}
}
