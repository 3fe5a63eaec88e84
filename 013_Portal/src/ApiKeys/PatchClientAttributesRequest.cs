/*
 * Sends an attribute patch for the client named in the path, as a required body parameter.
 */
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class PatchClientAttributesRequest : ClientRequest
    {
        [RequestParameterProperties(RequestVariableLocation.Body, true)]
        public ClientAttributesPatch Attributes { get; set; }
    }
}
