/*
 * Builds the GET requests that search Cerberus audit events. The search can be by object,
 * principal, role or whole service. Every method chains the builder steps in the same order:
 * service, then the one filter that gives the variant its name, then pagination, then the
 * start–end date interval. Each variant has its own path under cerberus/v2.3/events.
 */
using Portal.Common;
using Portal.DataModel.CerberusV2;
using Portal.ClientEx.Common.ClusterClient;

using Vostok.Clusterclient.Core.Model;

namespace Portal.CerberusV2
{
    internal class EventsRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public EventsRequestsFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        /// <summary>
        /// The object filter is taken from request.Object. Paging values and dates come from the
        /// same request object.
        /// </summary>
        public Request SearchByObject(SearchEventsByObjectRequest request, string sessionId)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("GET", CerberusPaths.Events.ByObject, sessionId)
                .AppendService(request)
                .AppendObject(request.Object)
                .AppendPagination(request)
                .AppendDateInterval(request.StartDate, request.EndDate)
                .Build();
        }

        public Request SearchByPrincipal(SearchEventsByPrincipalRequest request, string sessionId)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("GET", CerberusPaths.Events.ByPrincipal, sessionId)
                .AppendService(request)
                .AppendPrincipal(request.Principal)
                .AppendPagination(request)
                .AppendDateInterval(request.StartDate, request.EndDate)
                .Build();
        }

        public Request SearchByRole(SearchEventsByRoleRequest request, string sessionId)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("GET", CerberusPaths.Events.ByRole, sessionId)
                .AppendService(request)
                .AppendRole(request.Role)
                .AppendPagination(request)
                .AppendDateInterval(request.StartDate, request.EndDate)
                .Build();
        }

        /// <summary>
        /// The service-wide search uses the bare events collection path and skips the extra filter
        /// step; everything else matches the other three methods.
        /// </summary>
        public Request SearchByService(SearchEventsByServiceRequest request, string sessionId)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("GET", CerberusPaths.Events.Collection, sessionId)
                .AppendService(request)
                .AppendPagination(request)
                .AppendDateInterval(request.StartDate, request.EndDate)
                .Build();
        }
    }
}
