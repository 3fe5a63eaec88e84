/*
 * Sends a new name and package for the client in the path; both are marked as required body
 * parameters.
 */
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class PatchClientRequest : ClientRequest
    {
        [RequestParameterProperties(RequestVariableLocation.Body, true)]
        public string Name { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, true)]
        public string Package { get; set; }
    }
}
