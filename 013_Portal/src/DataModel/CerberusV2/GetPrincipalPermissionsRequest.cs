/*
 * Request pairing a service name with a single Cerberus.Principal; the public constructor sets
 * both, and neither can change afterwards.
 */
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class GetPrincipalPermissionsRequest : IServiceNameRequest
    {
        public GetPrincipalPermissionsRequest(string service, Cerberus.Principal principal)
        {
            Service = service;
            Principal = principal;
        }

        public string Service { get; }
        public Cerberus.Principal Principal { get; }
    }
}
