/*
 * Defines the immutable request for creating a Pandora resource integration: service, Cerberus
 * target, owner ids, owner role ids and an optional name. The constructor is internal, so callers
 * obtain instances through the static factories. These start an object builder or a roles builder,
 * whose Build produces this type.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Portal.DataModel.CerberusV2;
using Object = Portal.DataModel.CerberusV2.Object;

namespace Portal.DataModel.CerberusV2_2.Requests.Integrations.Create
{
    public class CreatePandoraResourceIntegrationRequest : IServiceNameRequest
    {
        /// <summary>
        /// Json.NET can still construct the request through this internal constructor, matching
        /// parameters to properties by name.
        /// </summary>
        [JsonConstructor]
        internal CreatePandoraResourceIntegrationRequest(
            string service,
            Entities.Integrations.CerberusTarget.ICerberusTarget cerberusTarget,
            IReadOnlyList<Guid> ownersIds,
            IReadOnlyList<Guid> ownersPandoraRoleIds,
            string name)
        {
            Service = service;
            CerberusTarget = cerberusTarget;
            OwnersIds = ownersIds;
            OwnersPandoraRoleIds = ownersPandoraRoleIds;
            Name = name;
        }

        public string Service { get; }

        public Entities.Integrations.CerberusTarget.ICerberusTarget CerberusTarget { get; }

        public IReadOnlyList<Guid> OwnersIds { get; }

        public IReadOnlyList<Guid> OwnersPandoraRoleIds { get; }

        public string Name { get; }

        public static CreatePandoraResourceIntegrationForObjectRequestBuilder CreateForObject(string service, Object @object) => new CreatePandoraResourceIntegrationForObjectRequestBuilder(service, @object);

        /// <summary>
        /// A single string[] argument binds to this params overload; other sequences go to the
        /// IEnumerable overload.
        /// </summary>
        public static CreatePandoraResourceIntegrationForRolesRequestBuilder CreateForRoles(string service, params string[] roles) => new CreatePandoraResourceIntegrationForRolesRequestBuilder(service, roles);

        public static CreatePandoraResourceIntegrationForRolesRequestBuilder CreateForRoles(string service, IEnumerable<string> roles) => new CreatePandoraResourceIntegrationForRolesRequestBuilder(service, roles);
    }
}
