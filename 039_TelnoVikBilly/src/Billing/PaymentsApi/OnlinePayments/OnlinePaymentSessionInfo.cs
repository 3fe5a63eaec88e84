/*
 * Online payment session info in XML and JSON with matching names. It holds the page URL, return
 * URL and session id, plus payment agent and payment state as enums with text descriptions.
 */
using System;
using System.Xml.Serialization;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.OnlinePayments
{
    [XmlRoot("session")]
    public class OnlinePaymentSessionInfo
    {
        [XmlElement("url")]
        [JsonProperty("url")]
        public string Url { get; set; }

        [XmlElement("return-url")]
        [JsonProperty("return-url")]
        public string ReturnUrl { get; set; }

        [XmlElement("session-id")]
        [JsonProperty("session-id")]
        public Guid SessionId { get; set; }

        [XmlElement("payment-agent-desc")]
        [JsonProperty("payment-agent-desc")]
        public string PaymentAgentDesc { get; set; }

        [XmlElement("payment-state-desc")]
        [JsonProperty("payment-state-desc")]
        public string PaymentStateDesc { get; set; }

        /// <summary>
        /// These enums have no StringEnumConverter, so Json.NET writes them as numbers by default,
        /// while XmlSerializer writes them by member name.
        /// </summary>
        [XmlElement("payment-agent")]
        [JsonProperty("payment-agent")]
        public PaymentAgent PaymentAgent { get; set; }

        [XmlElement("payment-state")]
        [JsonProperty("payment-state")]
        public PaymentState PaymentState { get; set; }
    }
}
