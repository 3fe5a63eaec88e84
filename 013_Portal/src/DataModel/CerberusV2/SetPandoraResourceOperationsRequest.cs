/*
 * Obsolete-marked request pairing a PandoraResourceId with a PandoraPermissionsUpdate for a
 * service. Its constructor is internal, so callers start from Create, which returns a builder
 * already holding the service and id.
 */
using System;
using Newtonsoft.Json;
using Portal.DataModel.CerberusV2;

namespace Portal.DataModel.CerberusV2
{
    [Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
    public class SetPandoraResourceOperationsRequest : IServiceNameRequest
    {
        internal SetPandoraResourceOperationsRequest(
            string service,
            PandoraResourceId id,
            PandoraPermissionsUpdate update)
        {
            Service = service;
            Id = id;
            Update = update;
        }

        public PandoraResourceId Id { get; }

        public string Service { get; }

        public PandoraPermissionsUpdate Update { get; }

        public static SetPandoraResourceOperationsRequestBuilder Create(string service, PandoraResourceId id) => new SetPandoraResourceOperationsRequestBuilder(service, id);
    }
}
