/*
 * Response body with one settable list of ExternalIntegration entries, which stays null until
 * something assigns it.
 */
using System.Collections.Generic;

using Portal.DataModel.CerberusV2_2.Entities.Integrations;

namespace Portal.DataModel.CerberusV2_2.Responses.Integrations
{
    public class GetIntegrationsResponse
    {
        public List<ExternalIntegration> Integrations { get; set; }
    }
}
