/*
 * Certificate authentication request, marked as a single required body parameter.
 */
using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.Auth
{
    [RequestParameterProperties(RequestVariableLocation.Body, required: true)]
    [JsonObject]
    public class AuthByUntrustedCertRequest
    {
        /// <summary>
        /// Json.NET rejects deserialization when Certificate is missing or null.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public byte[] Certificate { get; set; }

        [JsonProperty]
        public byte[] ConfirmCertificate { get; set; }

        /// <summary>
        /// The private setter means only this class or Json.NET deserialization, through
        /// JsonProperty, can assign IsFree and SessionId.
        /// </summary>
        [JsonProperty]
        public bool IsFree { get; private set; }

        [JsonProperty]
        public string SessionId { get; private set; }

        /// <summary>
        /// A null ConfirmCertificate prints as empty, but a null Certificate makes
        /// Convert.ToBase64String throw ArgumentNullException.
        /// </summary>
        public override string ToString()
        {
            var confirmCertificate = ConfirmCertificate == null ? null : System.Convert.ToBase64String(ConfirmCertificate);
            return
                $"Certificate: {System.Convert.ToBase64String(Certificate)}, ConfirmCertificate: {confirmCertificate}, {nameof(IsFree)}: {IsFree}, SessionId: {SessionId}";
        }
    }
}
