/*
 * Paged principal search by role assignment, created through its two static factories or by
 * Newtonsoft.Json, because the constructor is internal. CreateWithRole fixes a role, while
 * CreateForAnyAssignment leaves it null. Every property except Role carries JsonIgnore, so a
 * serialized body holds only Role.
 */
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class SearchPrincipalsWithAssignmentRequest : IServiceNameRequest, IPaginationRequest
    {
        [JsonConstructor]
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

        [JsonIgnore]
        public string Service { get; }

        public string Role { get; }

        [JsonIgnore]
        public Cerberus.PrincipalType? Type { get; }

        /// <summary>
        /// The one settable property, so IgnoreDeletedPrincipals can still change after Build.
        /// </summary>
        [JsonIgnore]
        public bool IgnoreDeletedPrincipals { get; set; }

        [JsonIgnore]
        public int Take { get; }

        [JsonIgnore]
        public int Skip { get; }

        public static SearchPrincipalsWithConcreteAssignmentRequestBuilder CreateWithRole(string service, string role) =>
            new SearchPrincipalsWithConcreteAssignmentRequestBuilder(service, role);

        public static SearchPrincipalsWithAnyAssignmentRequestBuilder CreateForAnyAssignment(string service) =>
            new SearchPrincipalsWithAnyAssignmentRequestBuilder(service);
    }
}
