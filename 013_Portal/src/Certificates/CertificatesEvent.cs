/*
 * Event payloads for certificate changes: the obsolete form describes one certificate per event,
 * while the V2 form carries a list of CertificateData.
 */
using Portal.Common;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.Certificates
{
    [Obsolete]
    public class CertificatesEvent : EventBase
    {
        [JsonProperty(Required = Required.Always)]
        public string Thumbprint { get; set; }

        /// <summary>
        /// AllowNull means the property must be present in the JSON but may be null.
        /// </summary>
        [JsonProperty(Required = Required.AllowNull)]
        public RequisitesBase Updates { get; set; }

        [JsonProperty(Required = Required.AllowNull)]
        public IList<string> Deletes { get; set; }
    }

    public class CertificatesEventV2 : EventBase
    {
        public IList<CertificateData> Certificates { get; set; }
    }
}
