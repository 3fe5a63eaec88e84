/*
 * Carries the text for a QR code in a single kebab-case key.
 */
using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.CashFlow
{
    public class QrCodeResult
    {
        [JsonProperty("qr-code-text")]
        public string QrCodeText { get; set; }
    }
}
