/*
 * Offers user-centred views over Cerberus by translating each call into the generic principal and
 * assignment APIs. The user id becomes a user principal, a role grant or revoke becomes an
 * assignment update, and a role search becomes a principal search restricted to users. Each method
 * awaits the inner client and passes failures through. On success it reshapes the payload into
 * ServiceModel or UserModel objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Portal.Common;
using Portal.Common.Cerberus;
using Portal.DataModel.Cerberus;
using Portal.ClientEx.Cerberus;
using Portal.ClientEx.Common.ClusterClient;

namespace Portal.Cerberus
{
    internal class UsersClient : IUsersClient
    {
        private readonly IPrincipalsClient principalsClient;
        private readonly IAssignmentsClient assignmentsClient;

        /// <summary>
        /// Both inner clients are created here from the same settings and cluster-client factory;
        /// this class keeps no sender of its own.
        /// </summary>
        internal UsersClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            principalsClient = new PrincipalsClient(settings, clusterClientFactory);
            assignmentsClient = new AssignmentsClient(settings, clusterClientFactory);
        }

        public async Task<OperationResult<IList<ServiceModel>>> GetUserServices(GetUserServicesRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // Service is left unset; only the user principal is given.
            var assignmentsRequest = new GetPrincipalAssignmentsRequest
            {
                Principal = Principal.User(request.UserId)
            };

            var result = await assignmentsClient.GetPrincipalAssignments(assignmentsRequest, timeout, sessionId).ConfigureAwait(false);

            // On PrincipalNotFound a new error is built: the service code is kept, or 404 is used
            // if none was recorded, and "Принципал" is replaced with "Субъект" in each message.
            // Any other failure is copied into the typed result with a null response.
            if (!result.IsSuccessful())
                return result.ServiceErrorStatus == ErrorStatus.PrincipalNotFound
                    ? OperationResult<IList<ServiceModel>>.CreateServiceError(
                        result.ServiceResponseCode ?? 404,
                        ErrorStatus.PrincipalNotFound,
                        result.ServiceErrorMessages.Select(message => message.Replace("Принципал", "Субъект")).ToList())
                    : new OperationResult<IList<ServiceModel>>(result, null);

            // Each assignment entry becomes one ServiceModel, with the key as the service name and
            // the value as its roles. For example, two entries give a list of two services, and an
            // empty map gives an empty list.
            var response = result.Response.Assignments.Select(item => new ServiceModel
            {
                Name = item.Key,
                Roles = item.Value
            }).ToList();

            return new OperationResult<IList<ServiceModel>>(result, response);
        }

        public async Task<OperationResult> AddRoleToUser(AddRoleToUserRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            var assignRequest = new UpdatePrincipalAssignmentsRequest
            {
                Service = request.Service,
                Principal = Principal.User(request.UserId),
                GrantRoles = new List<string> { request.Role }
            };

            var result = await assignmentsClient.UpdatePrincipalAssignments(assignRequest, timeout, sessionId).ConfigureAwait(false);

            // Success is reported as 201 whatever code the service sent, while the original status
            // and error fields are kept. Failures get the same PrincipalNotFound rewrite as
            // GetUserServices; any other failure is returned as the result without its response.
            return result.IsSuccessful()
                ? new OperationResult(result.Status, 201,
                    result.ServiceErrorStatus, result.ServiceErrorMessages)
                : result.ServiceErrorStatus == ErrorStatus.PrincipalNotFound
                    ? OperationResult.CreateServiceError(
                        result.ServiceResponseCode ?? 404,
                        ErrorStatus.PrincipalNotFound,
                        result.ServiceErrorMessages.Select(message => message.Replace("Принципал", "Субъект")).ToList())
                    : result.WithoutResponse;
        }

        public async Task<OperationResult> DeleteRoleFromUser(DeleteRoleFromUserRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            var assignRequest = new UpdatePrincipalAssignmentsRequest
            {
                Service = request.Service,
                Principal = Principal.User(request.UserId),
                RevokeRoles = new List<string> { request.Role }
            };

            var result = await assignmentsClient.UpdatePrincipalAssignments(assignRequest, timeout, sessionId).ConfigureAwait(false);

            // Mirrors AddRoleToUser, but revokes the role and reports success as 204.
            return result.IsSuccessful()
                ? new OperationResult(result.Status, 204,
                    result.ServiceErrorStatus, result.ServiceErrorMessages)
                : result.ServiceErrorStatus == ErrorStatus.PrincipalNotFound
                    ? OperationResult.CreateServiceError(
                        result.ServiceResponseCode ?? 404,
                        ErrorStatus.PrincipalNotFound,
                        result.ServiceErrorMessages.Select(message => message.Replace("Принципал", "Субъект")).ToList())
                    : result.WithoutResponse;
        }

        public async Task<OperationResult<SearchResponse<UserModel>>> SearchUsersInService(SearchUsersInServiceRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            var principalsRequest = new SearchPrincipalsRequest
            {
                Service = request.Service,
                Role = request.Role,
                Type = PrincipalType.User,
                Skip = request.Skip,
                Take = request.Take
            };

            var result = await principalsClient.SearchPrincipals(principalsRequest, timeout, sessionId).ConfigureAwait(false);

            // A failed search returns the original result with no response, without the
            // PrincipalNotFound rewrite used above.
            if (!result.IsSuccessful())
                return new OperationResult<SearchResponse<UserModel>>(result, null);

            // TotalCount is copied through. Each found item becomes a UserModel with exactly one
            // ServiceModel holding the item's service and roles, so a principal listed twice
            // yields two UserModels. Each principal id must be a GUID string; otherwise Guid.Parse
            // throws FormatException and the whole call fails.
            var response = new SearchResponse<UserModel>
            {
                TotalCount = result.Response.TotalCount,
                FoundItems = result.Response.FoundItems.Select(item => new UserModel
                {
                    Id = Guid.Parse(item.Principal.Id),
                    Services = new List<ServiceModel>(1)
                    {
                        new ServiceModel
                        {
                            Name = item.Service,
                            Roles = item.Roles
                        }
                    }
                }).ToList()
            };

            return new OperationResult<SearchResponse<UserModel>>(result, response);
        }
    }
}
