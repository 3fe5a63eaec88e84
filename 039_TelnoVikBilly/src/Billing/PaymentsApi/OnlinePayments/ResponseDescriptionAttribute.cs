/*
 * Attribute that carries one response description string.
 */
using System;

namespace TelnoVik.Billy.Billing.PaymentsApi.OnlinePayments
{
    /// <summary>
    /// No AttributeUsage is declared, so it applies to any target, at most once per target, and is
    /// inherited.
    /// </summary>
    public class ResponseDescriptionAttribute : Attribute
    {
        public ResponseDescriptionAttribute(string responseDescription)
        {
            ResponseDescription = responseDescription;
        }

        public string ResponseDescription { get; }
    }
}
