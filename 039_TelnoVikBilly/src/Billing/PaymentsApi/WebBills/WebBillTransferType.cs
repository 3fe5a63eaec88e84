/*
 * String constants for the transfer type argument of the web bill creation calls. Default is used
 * as that parameter's default value.
 */
namespace TelnoVik.Billy.Billing.PaymentsApi.WebBills
{
    public static class WebBillTransferType
    {
        public const string Default = "Default";
        public const string PartnerPaymentLink = "PartnerPaymentLink";
        public const string PartnerBillLetter = "PartnerBillLetter";
        public const string PartnerBillDiadoc = "PartnerBillDiadoc";
    }
}
