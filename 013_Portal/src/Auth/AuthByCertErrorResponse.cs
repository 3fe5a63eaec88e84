/*
 * Error payload for certificate authentication, built from public fields.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;

namespace Portal.Auth
{
    public class AuthByCertErrorResponse
    {
        public AuthByCertError Code;

        /// <summary>
        /// Left out of JSON output when null, as is TrustedThumbprints; AggregateChainStatus has no
        /// such setting.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Message;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IList<string> TrustedThumbprints;

        /// <summary>
        /// A nullable flags enum, so one value can combine several X509 chain status bits.
        /// </summary>
        public X509ChainStatusFlags? AggregateChainStatus;
    }
}
