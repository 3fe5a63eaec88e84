/*
 * Names the client to delete through the clientId path variable; the id is kept out of the JSON
 * body.
 */
using System;
using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class DeleteClientRequest : BaseRequest
    {
        [RequestParameterProperties(RequestVariableLocation.Path, "clientId", true)]
        [JsonIgnore]
        public Guid Id { get; set; }
    }
}
