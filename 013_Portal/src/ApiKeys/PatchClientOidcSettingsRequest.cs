/*
 * Sends an OpenID settings patch for the client in the path, as a required body parameter.
 */
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class PatchClientOidcSettingsRequest : ClientRequest
    {
        [RequestParameterProperties(RequestVariableLocation.Body, true)]
        public OpenIdSettingsPatch Settings { get; set; }
    }
}
