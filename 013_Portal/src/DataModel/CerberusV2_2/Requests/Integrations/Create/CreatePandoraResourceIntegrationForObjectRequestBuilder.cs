/*
 * Builds a create-integration request whose Cerberus target is an object. The object is fixed at
 * construction, and allowed operations and operation groups accumulate through chained calls.
 * Owners, name and Build come from the generic base, which calls CreateCerberusTarget when the
 * request is built.
 */
using System.Collections.Generic;
using System.Linq;
using Portal.DataModel.CerberusV2;
using Object = Portal.DataModel.CerberusV2.Object;

namespace Portal.DataModel.CerberusV2_2.Requests.Integrations.Create
{
    public class CreatePandoraResourceIntegrationForObjectRequestBuilder : CreatePandoraResourceIntegrationRequestBuilder<CreatePandoraResourceIntegrationForObjectRequestBuilder>
    {
        private readonly Object objectName;

        /// <summary>
        /// Sets drop duplicates across calls, so adding "read" twice keeps it once.
        /// </summary>
        private readonly HashSet<string> allowedOperations = new HashSet<string>();
        private readonly HashSet<string> allowedOperationsGroups = new HashSet<string>();

        public CreatePandoraResourceIntegrationForObjectRequestBuilder(string service, Object @object) : base(service)
        {
            objectName = @object;
        }

        public CreatePandoraResourceIntegrationForObjectRequestBuilder AddAllowedOperations(params string[] allowedOperations)
        {
            // A null array, as from passing null explicitly, is skipped. A call with no arguments
            // receives an empty array and adds nothing.
            if (allowedOperations != null)
                this.allowedOperations.UnionWith(allowedOperations);
            return this;
        }

        public CreatePandoraResourceIntegrationForObjectRequestBuilder AddAllowedOperations(IEnumerable<string> allowedOperations)
        {
            if (allowedOperations != null)
                this.allowedOperations.UnionWith(allowedOperations);
            return this;
        }

        public CreatePandoraResourceIntegrationForObjectRequestBuilder AddAllowedOperationsGroups(params string[] allowedOperationsGroups)
        {
            if (allowedOperationsGroups != null)
                this.allowedOperationsGroups.UnionWith(allowedOperationsGroups);
            return this;
        }

        public CreatePandoraResourceIntegrationForObjectRequestBuilder AddAllowedOperationsGroups(IEnumerable<string> allowedOperationsGroups)
        {
            if (allowedOperationsGroups != null)
                this.allowedOperationsGroups.UnionWith(allowedOperationsGroups);
            return this;
        }

        protected override Entities.Integrations.CerberusTarget.ICerberusTarget CreateCerberusTarget()
        {
            // ToList copies the sets at Build time, so later Add calls do not change a request
            // already built. List order follows HashSet enumeration and is not defined.
            return new Entities.Integrations.CerberusTarget.CerberusTargetObject(objectName, allowedOperations.ToList(), allowedOperationsGroups.ToList());
        }
    }
}
