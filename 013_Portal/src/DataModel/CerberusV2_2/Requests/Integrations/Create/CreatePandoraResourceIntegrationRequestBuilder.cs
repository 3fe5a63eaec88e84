/*
 * Shares the owner, owner-role and name handling of the create-integration builders and assembles
 * the final request. TBuilder is the derived builder type, so every chained call returns that type
 * and derived methods stay reachable, e.g.
 * CreateForObject(...).AddOwners(id).AddAllowedOperations("read"). Build asks the derived builder
 * for its Cerberus target, then copies the owner sets into lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Portal.DataModel.CerberusV2_2.Requests.Integrations.Create
{
    public abstract class CreatePandoraResourceIntegrationRequestBuilder<TBuilder> where TBuilder : CreatePandoraResourceIntegrationRequestBuilder<TBuilder>
    {
        private readonly string service;

        private readonly HashSet<Guid> ownersIds = new HashSet<Guid>();
        private readonly HashSet<Guid> ownersPandoraRoleIds = new HashSet<Guid>();
        private string name;

        protected CreatePandoraResourceIntegrationRequestBuilder(string service)
        {
            this.service = service;
        }

        public TBuilder AddOwners(params Guid[] ownersIds)
        {
            if (ownersIds != null)
                this.ownersIds.UnionWith(ownersIds);
            // The cast succeeds only when the derived class names itself as TBuilder, as both
            // create builders here do.
            return (TBuilder)this;
        }

        public TBuilder AddOwners(IEnumerable<Guid> ownersIds)
        {
            if (ownersIds != null)
                this.ownersIds.UnionWith(ownersIds);
            return (TBuilder)this;
        }

        public TBuilder AddOwnersPandoraRoles(params Guid[] ownersPandoraRoleIds)
        {
            if (ownersPandoraRoleIds != null)
                this.ownersPandoraRoleIds.UnionWith(ownersPandoraRoleIds);
            return (TBuilder)this;
        }

        public TBuilder AddOwnersPandoraRoles(IEnumerable<Guid> ownersPandoraRoleIds)
        {
            if (ownersPandoraRoleIds != null)
                this.ownersPandoraRoleIds.UnionWith(ownersPandoraRoleIds);
            return (TBuilder)this;
        }

        public TBuilder WithName(string name)
        {
            // Null or empty names are ignored and an earlier name is kept. If WithName is never
            // called, the request's Name is null.
            if (!string.IsNullOrEmpty(name))
                this.name = name;
            return (TBuilder)this;
        }

        protected abstract Entities.Integrations.CerberusTarget.ICerberusTarget CreateCerberusTarget();

        public CreatePandoraResourceIntegrationRequest Build()
        {
            var cerberusTarget = CreateCerberusTarget();
            // Fresh lists are made on each call, so Build can run repeatedly and later additions
            // do not alter earlier requests.
            return new CreatePandoraResourceIntegrationRequest(service, cerberusTarget, ownersIds.ToList(), ownersPandoraRoleIds.ToList(), name);
        }
    }
}
