/*
 * Builds requests for objects in a service's Cerberus object tree. One deletes rights tied to an
 * object. Another searches objects by name prefix with paging and a hierarchy level. The third
 * searches an object's children by child prefix. Every method adds the service first and then
 * sends the object or prefix as the "name" query value, turned into a string with ToString.
 */
using System.Linq;
using Portal.Common;
using Portal.DataModel.CerberusV2;

using Vostok.Clusterclient.Core.Model;

namespace Portal.CerberusV2
{
    internal class ObjectsRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public ObjectsRequestsFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        /// <summary>
        /// Uses DELETE on the object collection path itself, with the object named only by the name
        /// query value.
        /// </summary>
        public Request Drop(
            DeleteRightsWithObjectRequest request,
            string sessionId)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("DELETE", CerberusPaths.Objects.Collection, sessionId)
                .AppendService(request)
                .AppendToQuery(CerberusPaths.Parameters.Name, request.Object.ToString())
                .Build();
        }

        /// <summary>
        /// Skip is turned into a string here, while Take and HierarchyLevel go to AppendToQuery as
        /// they are. Which overload receives them depends on their declared types.
        /// </summary>
        public Request Search(SearchByPrefixRequest request, string sessionId)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("GET", CerberusPaths.Objects.SearchByPrefix, sessionId)
                .AppendService(request)
                .AppendToQuery(CerberusPaths.Parameters.Name, request.Prefix.ToString())
                .AppendToQuery(CerberusPaths.Parameters.Skip, request.Skip.ToString())
                .AppendToQuery(CerberusPaths.Parameters.Take, request.Take)
                .AppendToQuery(CerberusPaths.Parameters.HierarchyLevel, request.HierarchyLevel)
                .Build();
        }

        /// <summary>
        /// Both Search methods share a name and are told apart by the request type. This one uses
        /// child-prefix and the shared pagination step instead of explicit skip and take.
        /// </summary>
        public Request Search(SearchChildrenRequest request, string sessionId)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("GET", CerberusPaths.Objects.SearchChildren, sessionId)
                .AppendService(request)
                .AppendToQuery(CerberusPaths.Parameters.Name, request.Object.ToString())
                .AppendToQuery(CerberusPaths.Parameters.ChildPrefix, request.ChildPrefix)
                .AppendPagination(request)
                .Build();
        }
    }
}
