/*
 * Base for single-client requests: the id fills the clientId path variable and is left out of the
 * JSON body.
 */
using System;
using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class ClientRequest : BaseRequest
    {
        [RequestParameterProperties(RequestVariableLocation.Path, "clientId", true)]
        [JsonIgnore]
        public Guid Id { get; set; }
    }
}
