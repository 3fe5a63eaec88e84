/*
 * Holds a search for integrations filtered by Cerberus target types and external target types.
 * Create returns a builder that gathers the types, and the constructor is internal and marked for
 * Json.NET.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Portal.DataModel.CerberusV2;

namespace Portal.DataModel.CerberusV2_2.Requests.Integrations.SearchByTypes
{
    public class SearchIntegrationsByTypesRequest : IServiceNameRequest
    {
        [JsonConstructor]
        internal SearchIntegrationsByTypesRequest(
            string service,
            IReadOnlyCollection<Entities.Integrations.CerberusTarget.CerberusTargetType> cerberusTargetTypesFilter,
            IReadOnlyCollection<Entities.Integrations.ExternalTarget.ExternalTargetType> externalTargetTypesFilter)
        {
            Service = service;

            CerberusTargetTypesFilter = cerberusTargetTypesFilter;
            // A null filter becomes an empty list, so readers can enumerate both filters without a
            // null check.
            if (CerberusTargetTypesFilter == null)
                CerberusTargetTypesFilter = new List<Entities.Integrations.CerberusTarget.CerberusTargetType>();
            
            ExternalTargetTypesFilter = externalTargetTypesFilter;
            if (ExternalTargetTypesFilter == null)
                ExternalTargetTypesFilter = new List<Entities.Integrations.ExternalTarget.ExternalTargetType>();
        }

        public string Service { get; }

        public IReadOnlyCollection<Entities.Integrations.CerberusTarget.CerberusTargetType> CerberusTargetTypesFilter { get; }

        public IReadOnlyCollection<Entities.Integrations.ExternalTarget.ExternalTargetType> ExternalTargetTypesFilter { get; }

        /// <summary>
        /// Starts a builder for the given service; both filters are empty until types are added.
        /// </summary>
        public static SearchIntegrationsByTypesRequestBuilder Create(string service)
        {
            return new SearchIntegrationsByTypesRequestBuilder(service);
        }
    }
}
