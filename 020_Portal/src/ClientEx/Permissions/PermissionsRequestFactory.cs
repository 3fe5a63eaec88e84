/*
 * Builds the HTTP requests for the permissions service. Every request carries a session id and
 * asks for plain text through the Accept header. The batch read serializes its ids with
 * Serializer. Write and delete bodies are the plain-text form of each ServiceInfo, concatenated.
 */
using System;
using System.Linq;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Permissions;
using Vostok.Clusterclient.Core.Model;

namespace Portal.ClientEx.Permissions
{
    internal class PermissionsRequestFactory
    {
        private readonly RequestBuilderFactory factory;
        /// <summary>
        /// Used only for the batch-read body; write and delete bodies are built by GetBody instead.
        /// </summary>
        private readonly Serializer serializer;

        public PermissionsRequestFactory(IAuthenticationProvider authProvider)
        {
            factory = new RequestBuilderFactory(authProvider);
            serializer = new Serializer();
        }

        /// <summary>
        /// Reads one resource's permission for a customer; the path comes from PermissionPaths.Get
        /// with both ids.
        /// </summary>
        public Request BuildGetRequest(Guid customerId, string resourceId)
        {
            return factory
                .CreateRequestBuilderWithSessionId("GET", PermissionPaths.Get(customerId, resourceId))
                .AppendAcceptHeader(ContentTypeNames.PlainText)
                .Build();
        }

        /// <summary>
        /// Overload without resourceId that targets the customer's whole permission set.
        /// </summary>
        public Request BuildGetRequest(Guid customerId)
        {
            return factory
                .CreateRequestBuilderWithSessionId("GET", PermissionPaths.Get(customerId))
                .AppendAcceptHeader(ContentTypeNames.PlainText)
                .Build();
        }

        /// <summary>
        /// Uses POST rather than GET because the id list travels in the body, serialized by
        /// Serializer.
        /// </summary>
        public Request BuildBatchGetRequest(ServiceInfoId[] serviceInfoIds)
        {
            return factory
                .CreateRequestBuilderWithSessionId("POST", PermissionPaths.BatchGet())
                .AppendAcceptHeader(ContentTypeNames.PlainText)
                .SetBody(serializer.Serialize(serviceInfoIds))
                .Build();
        }

        /// <summary>
        /// POST to the customer's write path, with the plain-text body from GetBody.
        /// </summary>
        public Request BuildWriteRequest(Guid customerId, ServiceInfo[] serviceInfos)
        {
            return factory
                .CreateRequestBuilderWithSessionId("POST", PermissionPaths.Write(customerId))
                .AppendAcceptHeader(ContentTypeNames.PlainText)
                .SetBody(GetBody(serviceInfos))
                .Build();
        }

        /// <summary>
        /// Uses DELETE with a body built exactly as for writes, so the same entries are listed.
        /// </summary>
        public Request BuildDeleteRequest(Guid customerId, ServiceInfo[] serviceInfos)
        {
            return factory
                .CreateRequestBuilderWithSessionId("DELETE", PermissionPaths.Delete(customerId))
                .AppendAcceptHeader(ContentTypeNames.PlainText)
                .SetBody(GetBody(serviceInfos))
                .Build();
        }

        /// <summary>
        /// Joins the entries with no separator, so each one appears exactly as
        /// SerializeToPlainTextFull emits it. For example, entries rendering as "A" and "B" give
        /// "AB", and an empty array gives "".
        /// </summary>
        private static string GetBody(System.Collections.Generic.IEnumerable<ServiceInfo> serviceInfos)
        {
            return string.Join("", serviceInfos.Select(serviceInfo => serviceInfo.SerializeToPlainTextFull()));
        }
    }
}
