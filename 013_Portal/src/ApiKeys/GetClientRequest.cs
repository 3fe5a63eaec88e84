/*
 * Names a client to fetch by the id in the clientId path variable, not in the JSON body.
 */
using System;
using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class GetClientRequest
    {
        [RequestParameterProperties(RequestVariableLocation.Path, "clientId", true)]
        [JsonIgnore]
        public Guid Id { get; set; }
    }
}
