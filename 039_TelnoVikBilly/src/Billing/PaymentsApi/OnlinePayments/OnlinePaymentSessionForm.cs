/*
 * Online payment session form, readable as XML and JSON with the same kebab-case names: bill id,
 * email, return URL and client environment.
 */
using System;
using System.Xml.Serialization;

using Newtonsoft.Json;

using TelnoVik.Billy.Billing.PaymentsApi.ClientEnvironment;

namespace TelnoVik.Billy.Billing.PaymentsApi.OnlinePayments
{
    /// <summary>
    /// Uses the same session root element as OnlinePaymentSessionInfo, so the root alone does not
    /// tell the two apart.
    /// </summary>
    [XmlRoot("session")]
    public class OnlinePaymentSessionForm
    {
        [XmlElement("bill-id")]
        [JsonProperty("bill-id")]
        public Guid BillId { get; set; }

        [XmlElement("email")]
        [JsonProperty("email")]
        public string Email { get; set; }

        [XmlElement("return-url")]
        [JsonProperty("return-url")]
        public string ReturnUrl { get; set; }

        [XmlElement("client-environment-info")]
        [JsonProperty("client-environment-info")]
        public ClientEnvironmentInfo ClientEnvironmentInfo { get; set; }
    }
}
