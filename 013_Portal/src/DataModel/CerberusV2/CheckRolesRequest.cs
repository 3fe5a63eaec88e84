/*
 * Request to check a subject against a list of role names in a service, with an optional audit
 * context. Its constructor is internal and marked for Newtonsoft.Json, so code creates it through
 * Create and CheckRolesRequestBuilder.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class CheckRolesRequest : ICheckRequest, IServiceNameRequest, ISubjectIdentityRequest
    {
        [JsonConstructor]
        internal CheckRolesRequest(string service, ISubjectIdentity subjectIdentity, IReadOnlyList<string> roles, Dictionary<string, string> auditContext = null)
        {
            Service = service;
            SubjectIdentity = subjectIdentity;
            Roles = roles;
            AuditContext = auditContext;
        }

        public string Service { get; }
        public ISubjectIdentity SubjectIdentity { get; }
        public IReadOnlyList<string> Roles { get; }
        public Dictionary<string, string> AuditContext { get; }

        public static CheckRolesRequestBuilder Create(ISubjectIdentity subject) => new CheckRolesRequestBuilder(subject);
    }
}
