/*
 * Builds the GET requests for the two authorizator event feeds. Each public method only supplies
 * its path, and BuildRequest does the rest: it creates a builder without a session id, applies the
 * caller's AuthorizatorEventRequest through SetEventsRequest, and builds.
 */
using Portal.ClientEx.Events;
using Portal.Common;
using Portal.DataModel.Authorizator;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Authorizator
{
    public class AuthorizatorEventsRequestFactory
    {
        private readonly RequestBuilderFactory factory;

        public AuthorizatorEventsRequestFactory(IAuthenticationProvider provider)
        {
            factory = new RequestBuilderFactory(provider);
        }

        public Request ACLEventsRequest(AuthorizatorEventRequest request)
        {
            return BuildRequest(request, "news/v1/acl");
        }

        public Request BindingEventsRequest(AuthorizatorEventRequest request)
        {
            return BuildRequest(request, "news/v1/binding");
        }

        private Request BuildRequest(AuthorizatorEventRequest request, string path)
        {
            // Unlike AuthorizatorRequestFactory, no session id is attached to these requests.
            return factory.CreateRequestBuilderWithoutSessionId("GET", path).SetEventsRequest(request).Build();
        }
    }
}
