/*
 * Fluent builder for SearchPrincipalsWithPermissionsRequest. It holds a fixed service and object,
 * at most one operation or operations group, an optional principal type, a deleted-principal flag,
 * and paging that defaults to 100 from 0. Build may be called repeatedly; each call passes the
 * current state to a new request.
 */
namespace Portal.DataModel.CerberusV2
{

    public class SearchPrincipalsWithPermissionsRequestBuilder
    {
        readonly string service;
        readonly Portal.DataModel.CerberusV2.Object @object;
        private Portal.DataModel.CerberusV2.Action action;
        private Portal.DataModel.Cerberus.PrincipalType? principalType;
        private bool ignoreDeletedPrincipals;
        private int take;
        private int skip;

        /// <summary>
        /// Internal, so only code in this assembly can start a builder.
        /// </summary>
        internal SearchPrincipalsWithPermissionsRequestBuilder(
            string service,
            Object @object)
        {
            this.service = service;
            this.@object = @object;
            take = 100;
            skip = 0;
        }

        public SearchPrincipalsWithPermissionsRequestBuilder WithOperation(string operation)
        {
            // Operation and operations group share one slot, so a second call to either method
            // throws, for example WithOperation then WithOperationsGroup. If neither is called,
            // Build passes a null action.
            if (action != null)
                throw new System.InvalidOperationException();
            action = new OperationAction(operation);

            return this;
        }

        public SearchPrincipalsWithPermissionsRequestBuilder WithOperationsGroup(string operationsGroup)
        {
            if (action != null)
                throw new System.InvalidOperationException();
            action = new OperationsGroupAction(operationsGroup);

            return this;
        }

        /// <summary>
        /// The last call wins; without it, Build passes a null principal type.
        /// </summary>
        public SearchPrincipalsWithPermissionsRequestBuilder WithPrincipalType(Portal.DataModel.Cerberus.PrincipalType type)
        {
            principalType = type;
            return this;
        }

        public SearchPrincipalsWithPermissionsRequestBuilder WithIgnoreDeletedPrincipals()
        {
            ignoreDeletedPrincipals = true;
            return this;
        }

        /// <summary>
        /// Overwrites both values, so WithPagination(50) also resets skip to 0.
        /// </summary>
        public SearchPrincipalsWithPermissionsRequestBuilder WithPagination(int take, int skip = 0)
        {
            this.take = take;
            this.skip = skip;
            return this;
        }

        public SearchPrincipalsWithPermissionsRequest Build() =>
            new SearchPrincipalsWithPermissionsRequest(
                service,
                @object,
                action,
                principalType,
                take,
                skip,
                ignoreDeletedPrincipals);
    }
}
