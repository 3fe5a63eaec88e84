/*
 * Wraps an Error with a status code and an optional trace id as the response body.
 */
using System.Runtime.Serialization;

namespace Kontur.Api.Client.Errors
{
    [DataContract]
    public class ErrorResponse
    {
        [DataMember(Name = "statusCode")]
        public int StatusCode { get; set; }
        [DataMember(Name = "traceId", EmitDefaultValue = false)]
        public string TraceId { get; set; }
        [DataMember(Name = "error")] 
        public Error Error { get; set; }

        public override string ToString() => ToString(false);
        /// <summary>
        /// TraceId is not printed, and a null Error prints as the fallback, e.g. "StatusCode: 500,
        /// Error: [Unknown] An error has occured".
        /// </summary>
        public string ToString(bool isDebugLevel) => new System.Text.StringBuilder().Append("StatusCode: ").Append(StatusCode).Append(", Error: ").AppendError(Error, isDebugLevel).ToString();
    }
}
