/*
 * Describes a client to create. Every property except IssueApiKey and ApiScopes is tagged as a
 * body parameter, and only Name and Package are marked required. A client id, claims, an API key
 * request, attributes, OpenID settings and scopes may come with it.
 */
using System;
using Portal.Common;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class CreateClientRequest : BaseRequest
    {
        [RequestParameterProperties(RequestVariableLocation.Body, false)]
        public Guid Id { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, true)]
        public string Name { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, true)]
        public string Package { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, false)]
        public string[] Claims { get; set; }

        /// <summary>
        /// Nullable, so an unset flag can be told apart from an explicit false.
        /// </summary>
        public bool? IssueApiKey { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, false)]
        public CreateKeyRequest ApiKey { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, false)]
        public RequisitesBase Attributes { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, false)]
        public OpenIdSettings OpenIdSettings { get; set; }

        public string[] ApiScopes { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, false)]
        public string[] Scopes { get; set; }
    }
}
