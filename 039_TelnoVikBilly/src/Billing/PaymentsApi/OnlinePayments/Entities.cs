/*
 * Holds payment-session and App Store bill payloads plus an enum helper.
 * OnlinePaymentSessionCreationAccess answers, in XML or JSON, whether a session may be created and
 * lists reasons when it may not, while AppStoreBillForm and AppStoreBill are JSON-only.
 * GetResponseDescription turns any enum value into display text from its
 * ResponseDescriptionAttribute and falls back to the value's own text.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.OnlinePayments
{
    [XmlRoot("creation-access")]
    public class OnlinePaymentSessionCreationAccess
    {
        /// <summary>
        /// true - разрешение получено, false - в разрешении отказано, детали во внутреннем поле Reasons
        /// </summary>
        [XmlElement("access-granted")]
        [JsonProperty("access-granted")]
        public bool AccessGranted { get; set; }

        /// <summary>
        /// Причины отказа в разрешении создания сессии - перечень возможных рекомендаций
        /// </summary>
        [XmlElement("reasons")]
        [JsonProperty("reasons")]
        public string[] Reasons { get; set; } = Array.Empty<string>();
    }

    public static class Extensions
    {
        /// <summary>
        /// Works for any enum type. For example, a value cast from a number that no member has
        /// skips the attribute lookup and comes back as its number text.
        /// </summary>
        public static string GetResponseDescription(this Enum value)
        {
            // This check runs first because an undefined value's text names no field, so GetField
            // would return null and the attribute lookup would then throw.
            var isEnumValueDefined = Enum.GetValues(value.GetType()).Cast<Enum>().Any(x => Equals(x, value));
            if (!isEnumValueDefined)
                return value.ToString();
            // Reads the attribute from the field whose name matches the value's text.
            var attribute = Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(ResponseDescriptionAttribute));
            if (attribute is ResponseDescriptionAttribute responseDescriptionAttribute)
                return responseDescriptionAttribute.ResponseDescription;
            return value.ToString();
        }
    }

    public class AppStoreBillForm
    {
        [JsonProperty("bill-id")]
        public Guid BillId { get; set; }

        [JsonProperty("receipt-data")]
        public string ReceiptData { get; set; }

        [JsonProperty("transaction-id")]
        public string TransactionId { get; set; }
    }

    public class AppStoreBill
    {
        [JsonProperty("bill-state")]
        public WebBills.BillState BillState { get; set; }

        [JsonProperty("environment")]
        public AppStoreEnvironment Environment { get; set; }
    }
}
