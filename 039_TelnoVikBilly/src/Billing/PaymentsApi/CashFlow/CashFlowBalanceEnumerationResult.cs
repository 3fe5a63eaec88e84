/*
 * One page of cash flow balances with a next-timestamp cursor and a has-more flag.
 */
using System;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.CashFlow
{
    public class CashFlowBalanceEnumerationResult
    {
        /// <summary>
        /// Starts as an empty array, so a page whose JSON lacks this key still yields a non-null
        /// array.
        /// </summary>
        [JsonProperty("balances")]
        public CashFlowBalance[] Balances { get; set; } = Array.Empty<CashFlowBalance>();

        [JsonProperty("next-timestamp")]
        public long NextTimestamp { get; set; }

        [JsonProperty("has-more")]
        public bool HasMore { get; set; }
    }
}
