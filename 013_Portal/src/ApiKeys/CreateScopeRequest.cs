/*
 * Body of a request that creates a scope bound to a client. Name and client id are marked
 * required; the display name, description and public flag are optional.
 */
using System;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class CreateScopeRequest : BaseRequest
    {
        [RequestParameterProperties(RequestVariableLocation.Body, true)] 
        public string Name { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, true)] 
        public Guid ClientId { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, false)]
        public string FriendlyName { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, false)]
        public string Description { get; set; }

        /// <summary>
        /// A plain bool, so an unset flag means false.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body, false)]
        public bool IsPublic { get; set; }
    }
}
