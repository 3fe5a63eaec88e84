/*
 * Reply to a batch registration: a list of results, each holding a thumbprint, requisites and an
 * error text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.Certificates
{
    public class BatchRegisterResponse
    {
        /// <summary>
        /// Required.Always makes deserialization fail if Results is missing or null.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public IList<BatchRegisterResult> Results { get; set; }
    }

    public class BatchRegisterResult
    {
        public Dictionary<string, string> Requisites { get; set; }

        public string Error { get; set; }

        public string Thumbprint { get; set; }
    }
}
