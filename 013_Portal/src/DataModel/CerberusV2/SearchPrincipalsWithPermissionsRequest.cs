/*
 * Paged search for principals by an Object and an Action, created through Create, which returns a
 * builder for the service and object. JsonIgnore covers Service, Type, IgnoreDeletedPrincipals,
 * Take and Skip, so a serialized body has only Object and Action. IgnoreDeletedPrincipals is the
 * sole property that can change after construction.
 */
using System;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class SearchPrincipalsWithPermissionsRequest : IServiceNameRequest, IPaginationRequest
    {
        /// <summary>
        /// The ignore-deleted flag defaults to false when callers omit it.
        /// </summary>
        [JsonConstructor]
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

        [JsonIgnore]
        public string Service { get; }

        public Object Object { get; }

        public Action Action { get; }

        [JsonIgnore]
        public Cerberus.PrincipalType? Type { get; }

        [JsonIgnore]
        public bool IgnoreDeletedPrincipals { get; set; }

        [JsonIgnore]
        public int Take { get; }

        [JsonIgnore]
        public int Skip { get; }

        public static SearchPrincipalsWithPermissionsRequestBuilder Create(string service, Object @object) =>
            new SearchPrincipalsWithPermissionsRequestBuilder(service, @object);
    }
}
