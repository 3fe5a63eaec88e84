/*
 * CertificatesRequest sends a list of certificate thumbprints. The userId field is marked
 * JsonIgnore, so it is never written to or read from the JSON body.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.Heracles.Requests
{
    public class CertificatesRequest
    {
        [JsonIgnore]
        public string userId;

        [JsonProperty(PropertyName = "Thumbprints")]
        public IList<string> Thumbprints { get; set; }
    }
}
