/*
 * Chained builder for CheckRolesRequest: roles gather in a set, so repeats collapse, and Build
 * copies them into a new list, leaving a built request unaffected by later builder calls.
 */
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
    public class CheckRolesRequestBuilder
    {
        private readonly ISubjectIdentity subject;
        private string service;
        private HashSet<string> roles = new HashSet<string>();
        private Dictionary<string, string> auditContext;

        internal CheckRolesRequestBuilder(ISubjectIdentity subject)
        {
            this.subject = subject;
        }

        public CheckRolesRequestBuilder WithService(string service)
        {
            this.service = service;
            return this;
        }

        public CheckRolesRequestBuilder WithRoles(IEnumerable<string> roles)
        {
            // Discards roles appended before this call; use AppendRole afterwards to add to the
            // replaced set.
            this.roles = new HashSet<string>(roles);
            return this;
        }

        public CheckRolesRequestBuilder AppendRole(string role)
        {
            this.roles.Add(role);
            return this;
        }

        public CheckRolesRequestBuilder WithAuditContext(Dictionary<string, string> auditContext)
        {
            this.auditContext = auditContext;
            return this;
        }

        public CheckRolesRequest Build() =>
            new CheckRolesRequest(service, subject, new List<string>(roles), auditContext);
    }
}
