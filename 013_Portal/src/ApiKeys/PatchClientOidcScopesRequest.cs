/*
 * Sends scope grants and revocations for the client in the path; the body is marked optional.
 */
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class PatchClientOidcScopesRequest : ClientRequest
    {
        [RequestParameterProperties(RequestVariableLocation.Body, false)]
        public ClientOidcScopesPatch Scopes { get; set; }
    }
}
