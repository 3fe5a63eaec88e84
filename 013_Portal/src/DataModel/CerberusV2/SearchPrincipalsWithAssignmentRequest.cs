using l.Json;

namespace Portal.DataModel.CerberusV2
{
    /// <summary>
    /// Paged search for principals by role assignment. A null Role means any assignment.
    /// </summary>
    public class SearchPrincipalsWithAssignmentRequest : IServiceNameRequest, IPaginationRequest
    {
        [Creation]
        internal SearchPrincipalsWithAssignmentRequest(
            string service,
            string role,
            Cerberus.PrincipalType? type,
            int take,
            int skip,
            bool ignoreDeletedPrincipals = false)
        {
            Service = service;
            Role = role;
            Type = type;
            IgnoreDeletedPrincipals = ignoreDeletedPrincipals;
            Take = take;
            Skip = skip;
        }

        [RequestMode]
        public string Service { get; }

        public string Role { get; }

        [RequestMode]
        public Cerberus.PrincipalType? Type { get; }

        [RequestMode]
        public bool IgnoreDeletedPrincipals { get; set; }

        [RequestMode]
        public int Take { get; }

        [RequestMode]
        public int Skip { get; }

        /// <summary>
        /// Starts a search limited to one role.
        /// </summary>
        public static SearchPrincipalsWithConcreteAssignmentRequestBuilder CreateWithRole(string service, string role) =>
            new SearchPrincipalsWithConcreteAssignmentRequestBuilder(service, role);

        /// <summary>
        /// Starts a search with no role filter.
        /// </summary>
        public static SearchPrincipalsWithAnyAssignmentRequestBuilder CreateForAnyAssignment(string service) =>
            new SearchPrincipalsWithAnyAssignmentRequestBuilder(service);
    }
}
