/*
 * Obsolete-marked request carrying a service name and an IExternalTargetId, both stored as given
 * by its public constructor.
 */
using System;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    [Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
    public class DeleteIntegrationRequest : IServiceNameRequest
    {
        public DeleteIntegrationRequest(string service, IExternalTargetId externalTarget)
        {
            Service = service;
            ExternalTarget = externalTarget;
        }

        public IExternalTargetId ExternalTarget { get; }

        public string Service { get; }
    }
}
