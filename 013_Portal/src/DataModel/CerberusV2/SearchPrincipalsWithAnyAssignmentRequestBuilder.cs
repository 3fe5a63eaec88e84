/*
 * Builder for SearchPrincipalsWithAssignmentRequest that always passes a null role, unlike the
 * role-taking builder. Defaults are take 100, skip 0, no principal type and deleted principals not
 * ignored; each With call overwrites its own value and returns this builder.
 */
using Portal.DataModel.CerberusV2;

namespace Portal.DataModel.CerberusV2
{
    public class SearchPrincipalsWithAnyAssignmentRequestBuilder
    {
        private readonly string service;
        private Cerberus.PrincipalType? principalType;
        private bool ignoreDeletedPrincipals;
        private int take;
        private int skip;

        internal SearchPrincipalsWithAnyAssignmentRequestBuilder(string service)
        {
            this.service = service;
            take = 100;
            skip = 0;
        }

        public SearchPrincipalsWithAnyAssignmentRequestBuilder WithPrincipalType(Cerberus.PrincipalType type)
        {
            this.principalType = type;
            return this;
        }

        public SearchPrincipalsWithAnyAssignmentRequestBuilder WithIgnoreDeletedPrincipals()
        {
            ignoreDeletedPrincipals = true;
            return this;
        }

        /// <summary>
        /// Example: WithPagination(50) sets take to 50 and resets skip to 0 even if an earlier call
        /// set it; values are passed on unchecked.
        /// </summary>
        public SearchPrincipalsWithAnyAssignmentRequestBuilder WithPagination(int take, int skip = 0)
        {
            this.take = take;
            this.skip = skip;
            return this;
        }

        public SearchPrincipalsWithAssignmentRequest Build() => new SearchPrincipalsWithAssignmentRequest(
            service,
            null, // role = null
            principalType,
            take,
            skip,
            ignoreDeletedPrincipals
        );
    }
}
