/*
 * Error reply body: a required status and a list of messages that may be absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.Common
{
    public class ErrorResponse
    {
        [JsonProperty(Required = Required.Always)]
        public ErrorStatus ErrorStatus { get; set; }
        public IList<string> ErrorMessages { get; set; }
    }
}
