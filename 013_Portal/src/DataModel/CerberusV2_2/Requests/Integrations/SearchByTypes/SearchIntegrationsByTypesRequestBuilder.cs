/*
 * Gathers Cerberus and external target types into sets, so repeated types collapse, and wraps them
 * in a SearchIntegrationsByTypesRequest on Build. Each Add method returns the builder for
 * chaining.
 */
using System.Collections.Generic;
using System.Linq;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.CerberusTarget;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.ExternalTarget;

namespace Portal.DataModel.CerberusV2_2.Requests.Integrations.SearchByTypes
{
    public class SearchIntegrationsByTypesRequestBuilder
    {
        private readonly string service;
        private readonly HashSet<CerberusTargetType> cerberusTargetTypesSet = new HashSet<CerberusTargetType>();
        private readonly HashSet<ExternalTargetType> externalTargetTypesSet = new HashSet<ExternalTargetType>();

        public SearchIntegrationsByTypesRequestBuilder(string service)
        {
            this.service = service;
        }

        public SearchIntegrationsByTypesRequestBuilder AddCerberusTargetTypes(IEnumerable<CerberusTargetType> cerberusTargetTypes)
        {
            if (cerberusTargetTypes != null)
                cerberusTargetTypesSet.UnionWith(cerberusTargetTypes);
            return this;
        }

        public SearchIntegrationsByTypesRequestBuilder AddCerberusTargetTypes(params CerberusTargetType[] cerberusTargetTypes)
        {
            // AsEnumerable returns its argument unchanged, so an explicit null array reaches the
            // other overload as null and is skipped rather than throwing.
            return AddCerberusTargetTypes(cerberusTargetTypes.AsEnumerable());
        }

        public SearchIntegrationsByTypesRequestBuilder AddExternalTargetTypes(IEnumerable<ExternalTargetType> externalTargetTypes)
        {
            if (externalTargetTypes != null)
                externalTargetTypesSet.UnionWith(externalTargetTypes);
            return this;
        }

        public SearchIntegrationsByTypesRequestBuilder AddExternalTargetTypes(params ExternalTargetType[] externalTargetTypes)
        {
            return AddExternalTargetTypes(externalTargetTypes.AsEnumerable());
        }

        /// <summary>
        /// HashSet implements IReadOnlyCollection, so the sets are passed directly as the request's
        /// filters without conversion.
        /// </summary>
        public SearchIntegrationsByTypesRequest Build() => new SearchIntegrationsByTypesRequest(service, cerberusTargetTypesSet, externalTargetTypesSet);
    }
}
