/*
 * Sends claim grants and revocations for the client named in the path, as a required body
 * parameter.
 */
using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class PatchClientClaimsRequest : ClientRequest
    {
        [RequestParameterProperties(RequestVariableLocation.Body, true)]
        public ClientClaimsPatch Claims { get; set; }
    }
}
