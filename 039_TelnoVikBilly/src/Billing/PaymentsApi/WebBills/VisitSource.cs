/*
 * Where a visit to a bill came from. StringEnumConverter serializes these to JSON as their
 * EnumMember strings.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TelnoVik.Billy.Billing.PaymentsApi.WebBills
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum VisitSource
    {
        /// <summary>
        /// Only this member has a Description; the others carry just their wire string.
        /// </summary>
        [Description("Отправка ссылки почтой в партнерке")]
        [EnumMember(Value = "partner-email")]
        PartnerEmail = 1,

        [EnumMember(Value = "partner-sms")]
        PartnerSms = 2,

        [EnumMember(Value = "partner-manual")]
        PartnerManual = 3,

        [EnumMember(Value = "onlinebills-widget")]
        OnlineBillsWidget = 4,

        [EnumMember(Value = "partner-diadoc")]
        PartnerDiadoc = 5,

        [EnumMember(Value = "partner-email-with-documents")]
        PartnerEmailWithDocuments = 6,
    }
}
