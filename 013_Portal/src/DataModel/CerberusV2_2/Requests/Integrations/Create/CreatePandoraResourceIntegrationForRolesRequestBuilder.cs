/*
 * Builds a create-integration request whose Cerberus target is a set of roles, seeded at
 * construction and extended with AddRoles.
 */
using System.Collections.Generic;
using System.Linq;

namespace Portal.DataModel.CerberusV2_2.Requests.Integrations.Create
{
    public class CreatePandoraResourceIntegrationForRolesRequestBuilder : CreatePandoraResourceIntegrationRequestBuilder<CreatePandoraResourceIntegrationForRolesRequestBuilder>
    {
        private readonly HashSet<string> roles;

        public CreatePandoraResourceIntegrationForRolesRequestBuilder(string service, IEnumerable<string> roles) : base(service)
        {
            // A null seed starts an empty set, and duplicate roles collapse.
            this.roles = new HashSet<string>(roles ?? Enumerable.Empty<string>());
        }

        public CreatePandoraResourceIntegrationForRolesRequestBuilder AddRoles(params string[] roles)
        {
            if (roles != null)
                this.roles.UnionWith(roles);
            return this;
        }

        public CreatePandoraResourceIntegrationForRolesRequestBuilder AddRoles(IEnumerable<string> roles)
        {
            if (roles != null)
                this.roles.UnionWith(roles);
            return this;
        }

        protected override Entities.Integrations.CerberusTarget.ICerberusTarget CreateCerberusTarget()
        {
            // The CerberusTargetRoles constructor copies and sorts the set, so insertion order
            // does not matter. Example: seed b, a, then AddRoles("a"), gives Roles a, b.
            return new Entities.Integrations.CerberusTarget.CerberusTargetRoles(roles);
        }
    }
}
