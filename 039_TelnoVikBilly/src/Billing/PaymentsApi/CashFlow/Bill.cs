/*
 * Bill as it appears in cash flow JSON: id, number, source, amount, contragent, comment and a date
 * as a tick count.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TelnoVik.Billy.Billing.PaymentsApi.CashFlow
{
    public class Bill
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("number")]
        public string Number { get; set; }

        /// <summary>
        /// StringEnumConverter writes the enum by member name, not by number. Because the type is
        /// nullable, the key may also hold null.
        /// </summary>
        [JsonProperty("bill-source")]
        [JsonConverter(typeof(StringEnumConverter))]
        public BillSource? BillSource { get; set; }

        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        [JsonProperty("contragent")]
        public Contragent Contragent { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("date-ticks")]
        public long DateTicks { get; set; }
    }
}
