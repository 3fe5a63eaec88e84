using System;
using l.Json;

namespace Portal.DataModel.CerberusV2
{
    /// <summary>
    /// Paged search for principals with permission for an action on an object, optionally filtered
    /// by principal type.
    /// </summary>
    public class SearchPrincipalsWithPermissionsRequest : IServiceNameRequest, IPaginationRequest
    {
        [Creation]
        internal SearchPrincipalsWithPermissionsRequest(
            string service,
            Object @object,
            Action action,
            Cerberus.PrincipalType? type,
            int take,
            int skip,
            bool ignoreDeletedPrincipals = false)
        {
            Service = service;
            Object = @object;
            Action = action;
            Type = type;
            IgnoreDeletedPrincipals = ignoreDeletedPrincipals;
            Take = take;
            Skip = skip;
        }

        [RequestMode]
        public string Service { get; }

        public Object Object { get; }

        public Action Action { get; }

        [RequestMode]
        public Cerberus.PrincipalType? Type { get; }

        [RequestMode]
        public bool IgnoreDeletedPrincipals { get; set; }

        [RequestMode]
        public int Take { get; }

        [RequestMode]
        public int Skip { get; }

        /// <summary>
        /// Starts a builder with the service and object fixed.
        /// </summary>
        public static SearchPrincipalsWithPermissionsRequestBuilder Create(string service, Object @object) =>
            new SearchPrincipalsWithPermissionsRequestBuilder(service, @object);
    }
}
