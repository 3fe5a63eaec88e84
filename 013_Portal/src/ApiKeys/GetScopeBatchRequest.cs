/*
 * Asks for several scopes at once; the required name list travels in the body.
 */
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class GetScopeBatchRequest
    {
        [RequestParameterProperties(RequestVariableLocation.Body, true)]
        public string[] Names { get; set; }
    }
}
