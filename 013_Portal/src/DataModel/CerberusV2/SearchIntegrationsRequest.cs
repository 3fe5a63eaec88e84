/*
 * Obsolete-marked search request combining a service name, a Cerberus target id and an external
 * target type, exposed through three request interfaces. The constructor parameter
 * cerberusObjectId is stored as CerberusTarget; all values are read-only and unchecked.
 */
using Newtonsoft.Json;
using System;
using Portal.DataModel.CerberusV2;

namespace Portal.DataModel.CerberusV2
{
    [Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
    public class SearchIntegrationsRequest : IServiceNameRequest, ICerberusTargetRequest, IExternalTargetRequest
    {
        public SearchIntegrationsRequest(
            string service,
            ICerberusTargetId cerberusObjectId,
            ExternalTargetType externalTargetType)
        {
            CerberusTarget = cerberusObjectId;
            ExternalTargetType = externalTargetType;
            Service = service;
        }

        public string Service { get; }
        public ICerberusTargetId CerberusTarget { get; }
        public ExternalTargetType ExternalTargetType { get; }
    }
}
