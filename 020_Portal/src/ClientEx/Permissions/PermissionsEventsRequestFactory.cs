/*
 * Builds the GET requests for permission events without a session id and attaches the caller's
 * PermissionsEventRequest through SetEventsRequest before building.
 */
using System;
using Portal.ClientEx.Events;
using Portal.Common;
using Portal.DataModel.Permissions;
using Portal.Requisites;
using Vostok.Clusterclient.Core.Model;

namespace Portal.ClientEx.Permissions
{
    internal class PermissionsEventsRequestFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public PermissionsEventsRequestFactory(IAuthenticationProvider authenticationProvider)
        {
            builderFactory = new RequestBuilderFactory(authenticationProvider);
        }

        /// <summary>
        /// Uses the fixed path "news/v1/permissions"; the same eventsRequest settings apply as in
        /// the per-user variant.
        /// </summary>
        public Request AllEventsRequest(PermissionsEventRequest eventsRequest)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId("GET", "news/v1/permissions")
                .SetEventsRequest(eventsRequest)
                .Build();
        }
        
        /// <summary>
        /// The path comes from EventsPaths.PermissionsEventsByUserId, so only the address differs
        /// from AllEventsRequest.
        /// </summary>
        public Request EventsRequestByUserId(Guid userId, PermissionsEventRequest eventsRequest)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId("GET", EventsPaths.PermissionsEventsByUserId(userId))
                .SetEventsRequest(eventsRequest)
                .Build();
        }
    }
}
