/*
 * Builder for SearchPrincipalsWithAssignmentRequest bound to one role, given with the service at
 * construction. Principal type, the ignore-deleted flag and pagination default to none, false,
 * take 100 and skip 0. Each With call overwrites its own value and returns this builder, and Build
 * passes everything on unchecked, including a null role.
 */
using Portal.DataModel.CerberusV2;

namespace Portal.DataModel.CerberusV2
{
    public class SearchPrincipalsWithConcreteAssignmentRequestBuilder
    {
        private readonly string service;
        private readonly string role;
        private Cerberus.PrincipalType? principalType;
        private bool ignoreDeletedPrincipals;
        private int take;
        private int skip;

        internal SearchPrincipalsWithConcreteAssignmentRequestBuilder(string service, string role)
        {
            this.service = service;
            this.role = role;
            take = 100;
            skip = 0;
        }

        public SearchPrincipalsWithConcreteAssignmentRequestBuilder WithPrincipalType(Cerberus.PrincipalType type)
        {
            this.principalType = type;
            return this;
        }

        public SearchPrincipalsWithConcreteAssignmentRequestBuilder WithIgnoreDeletedPrincipals()
        {
            ignoreDeletedPrincipals = true;
            return this;
        }

        public SearchPrincipalsWithConcreteAssignmentRequestBuilder WithPagination(int take, int skip = 0)
        {
            this.take = take;
            this.skip = skip;
            return this;
        }

        public SearchPrincipalsWithAssignmentRequest Build() => new SearchPrincipalsWithAssignmentRequest(
            service,
            role,
            principalType,
            take,
            skip,
            ignoreDeletedPrincipals
        );
    }
}
